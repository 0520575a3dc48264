/*
 * A sold product line, serialized into "items" by CriarCompra and FinalizarCompra. The setters
 * enforce text-length caps and numeric upper bounds, throwing ArgumentOutOfRangeException, and the
 * constructor routes each JSON-mapped value through them. NumeroItem and ValorDesconto are public
 * fields without JsonProperty. Newtonsoft serializes public fields by default, so they go out
 * under their C# names.
 */
using Newtonsoft.Json;
using System;

namespace LANRABEX
{
    public class Item : Base
    {
        [JsonProperty("category")]
        public string Category
        {
            get => _Category;
            set =>
                _Category = value.Length <= 255 ?
                      value : throw new ArgumentOutOfRangeException("Category deve ter menos de 255 catacteres.");
        }

        [JsonProperty("subcategory")]
        public string Subcategory
        {
            get => _Subcategory;
            set =>
                _Subcategory = value.Length <= 255 ?
                      value : throw new ArgumentOutOfRangeException("Subcategory deve ter menos de 255 catacteres.");
        }

        [JsonProperty("product_name")]
        public string ProductName
        {
            get => _ProductName;
            set =>
                _ProductName = value.Length <= 255 ?
                      value : throw new ArgumentOutOfRangeException("ProductName deve ter menos de 255 catacteres.");
        }
        [JsonProperty("code")]
        public string Code
        {
            get => _Code;
            set =>
                _Code = value.Length <= 20 ?
                      value : throw new ArgumentOutOfRangeException("Code deve ter menos de 20 dígitos.");
        }

        [JsonProperty("unit_type")]
        public string UnitType
        {
            get => _UnitType;
            set =>
                _UnitType = Enum.IsDefined(typeof(UnitType), value) ? value : throw new ArgumentOutOfRangeException("Invalid UnitType.");
        }

        [JsonProperty("unit_value")]
        public decimal UnitValue
        {
            get => _UnitValue;
            set =>
                _UnitValue = value <= 1000000 ?
                      value : throw new ArgumentOutOfRangeException("UnitValue deve ser menor que 1.000.000,00.");
        }

        [JsonProperty("quantity")]
        public decimal Quantity
        {
            get => _Quantity;
            set =>
                _Quantity = value <= 1000000 ?
                      value : throw new ArgumentOutOfRangeException("Quantity deve ser menor que 1.000.000.");
        }

        [JsonProperty("total_value")]
        public decimal TotalValue
        {
            get => _TotalValue;
            set =>
                _TotalValue = decimal.Parse(value.ToString("N2"));
        }

        public int NumeroItem; // Numero sequencial do item na venda

        public decimal ValorDesconto; // Caso o item tenha tido algum desconto


        private string _Category;
        private string _Subcategory;
        private string _ProductName;
        private string _Code;
        private string _UnitType;
        private decimal _UnitValue;
        private decimal _Quantity;
        private decimal _TotalValue;


        public Item(
            string category,
            string subcategory,
            string productName,
            string code,
            string unitType,
            decimal unitValue,
            decimal quantity,
            int NumeroItem,
            decimal valor_desconto,
            decimal? totalValue)
        {
            Category = category;
            Subcategory = subcategory;
            ProductName = productName;
            Code = code;
            // ToString on a string returns the same text, and a null unitType throws
            // NullReferenceException here.
            UnitType = unitType.ToString();
            UnitValue = unitValue;
            // Quantity is rounded to three decimals before the setter's check, e.g. 3 becomes
            // 3.000.
            Quantity = decimal.Parse(quantity.ToString("N3"));

            this.NumeroItem = NumeroItem;
            ValorDesconto = valor_desconto;

            // Without a totalValue, TotalValue stays 0. It is not derived from UnitValue times
            // Quantity, so callers pass it explicitly (10.00 × 3 = 30.00 in the demo).
            if (totalValue.HasValue)
            {
                TotalValue = totalValue.Value;
            }
        }
    }
}
