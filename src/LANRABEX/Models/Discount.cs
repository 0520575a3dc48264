/*
 * A discount line sent in FinalizarCompra's "discounts" list. The setters validate every
 * assignment, and the constructor goes through them, so an invalid Discount cannot be built.
 */
using Newtonsoft.Json;
using System;

namespace LANRABEX
{
    public class Discount : Base
    {
        private string _Code;

        [JsonProperty("code")]
        public string Code
        {
            get => _Code;
            set =>
                _Code = value.Length <= 20 ?
                      value : throw new ArgumentOutOfRangeException("Code deve ter menos de 20 caracteres.");
        }


        [JsonProperty("quantity")]
        public decimal Quantity
        {
            get => _Quantity;
            set =>
                _Quantity = value <= 1000000 ?
                      decimal.Parse(value.ToString("N3")) : throw new ArgumentOutOfRangeException("Quantity deve ser menor que 1.000.000.");
        }
        private decimal _Quantity;


        public Discount(
            string code,
            decimal quantity)
        {
            Code = code;
            Quantity = quantity;
        }
    }
}
