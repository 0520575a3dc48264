/*
 * Describes how a sale was paid, sent as FinalizarCompra's "payment". Payment holds the coupon, a
 * rounded total and the list of methods used. It keeps the date as a DateTime and exposes it as a
 * UTC ISO 8601 string for JSON. Paymethod applies card rules in its constructor: debit, credit and
 * meal-voucher entries need at least one installment and a six-character bin, while the other
 * types reject positive installments.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace LANRABEX
{
    public class Payment : Base
    {
        [JsonProperty("coupon")]
        public string Coupon
        {
            get => _Coupon;
            set =>
                _Coupon = value.Length >= 5 && value.Length <= 45 ?
                      value : throw new ArgumentOutOfRangeException("Coupon deve ter entre 5 e 45 caracteres.");
        }

        [JsonProperty("total")]
        public decimal Total
        {
            get => _Total;
            set =>
                _Total = value <= 1000000 ?
                       decimal.Parse(value.ToString("N2")) : throw new ArgumentOutOfRangeException("Total deve ser menor que 1.000.000,00");
        }

        [JsonProperty("date")]
        public string Date
        {
            // Each read converts to UTC and formats with "O". DateTime.Parse turns a "Z"-suffixed
            // string into local time, and ToUniversalTime restores the same instant.
            get => _Date.ToUniversalTime().ToString("O");
            set => _Date = DateTime.Parse(value);
        }

        [JsonProperty("paymethods")]
        public List<Paymethod> Paymethods { get; set; }

        private string _Coupon;
        private decimal _Total;
        private DateTime _Date;

        public Payment(
            string coupon,
            decimal total,
            List<Paymethod> paymethods,
            DateTime date)
        {
            Coupon = coupon;
            Total = total;
            Paymethods = paymethods;
            // The date goes through the string setter, so it is stored by parsing its own UTC
            // rendering.
            Date = date.ToUniversalTime().ToString("O");
        }
    }

    public enum PaymethodType
    {
        /// <summary>
        /// With no enum converter, Newtonsoft writes these as numbers: _ = 0, Dinheiro = 1,
        /// CartaoDeCredito = 3, Outro = 8.
        /// </summary>
        _,
        Dinheiro,
        CartaoDeDebito, // Débito
        CartaoDeCredito, // Crédito
        Cheque,
        ValeRefeicao,
        Pix,
        CarteiraDigital,
        Outro,
    }


    public class Paymethod : Base
    {
        [JsonProperty("paymethod")]
        public PaymethodType PaymethodType { get; set; }

        [JsonProperty("value")]
        public decimal Value
        {
            get => _Value;
            set =>
                _Value = value <= 1000000 ?
                       decimal.Parse(value.ToString("N2")) : throw new ArgumentOutOfRangeException("Value deve ser menor que 1.000.000,00");
        }

        [JsonProperty("splits")]
        public int? Splits { get; set; }

        [JsonProperty("bin")]
        public string Bin { get; set; }

        private decimal _Value;
        /// <summary>
        /// These payment types need installments and a bin in the constructor.
        /// </summary>
        private static readonly List<PaymethodType> CardMethods = new List<PaymethodType> { PaymethodType.CartaoDeDebito, PaymethodType.CartaoDeCredito, PaymethodType.ValeRefeicao };

        public Paymethod(
            PaymethodType paymethodType,
            decimal value,
            int? splits,
            string bin = null
            )
        {
            if (CardMethods.Contains(paymethodType))
            {
                // A splits value of 0 or null also throws here, as ArgumentNullException.
                if (splits == null || splits < 1) throw new ArgumentNullException($"Splits (parcelas) deve ser maior que 0 em caso de {paymethodType}");
                // The bin must be exactly six characters.
                if (bin == null || bin.Length != 6) throw new ArgumentOutOfRangeException("Bin deve ser informado quando o tipo de pagamento é cartão.");
                Splits = splits;
                Bin = bin;
            }
            else
            {
                // For non-card types, null or non-positive splits pass, since a comparison with
                // null is false, e.g. Pix with 0 is accepted and Pix with 2 throws. Splits and Bin
                // stay null and are serialized as nulls.
                if (splits > 0) throw new ArgumentException("Splits (parcelas) é permitido apenas quando o tipo de pagamento é cartão.");
            }

            PaymethodType = paymethodType;
            // The value is capped at 1,000,000 and rounded to two decimals, e.g. 26 becomes 26.00.
            Value = value;
        }
    }
}
