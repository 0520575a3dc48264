/*
 * Payload models for the discount report sent by RelatoriosManager.EnviarDescontos. AdminUser and
 * Store are plain email/token pairs. Schedule holds a start and an end, stored as DateTime and
 * rendered as UTC ISO 8601 strings. StoreDiscount limits code length and prices and rounds prices
 * to two decimals. Text and numeric checks throw ArgumentOutOfRangeException through the setters
 * the constructors use.
 */
using Newtonsoft.Json;
using System;

namespace LANRABEX
{
    /// <summary>
    /// Also built by ApiClient.GetAdminUser from the client's own credentials when no admin user is
    /// given.
    /// </summary>
    public class AdminUser : Base
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        public AdminUser(string email, string token)
        {
            Email = email;
            Token = token;
        }
    }

    public class Store : Base
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        public Store(string email, string token)
        {
            Email = email;
            Token = token;
        }
    }

    public class Schedule : Base
    {
        private DateTime _Initial;

        [JsonProperty("initial")]
        public string Initial
        {
            // Like Payment.Date, the value is parsed into local time on set and converted back to
            // UTC on every read.
            get => _Initial.ToUniversalTime().ToString("O");
            set => _Initial = DateTime.Parse(value);
        }

        private DateTime _Final;

        [JsonProperty("final")]
        public string Final
        {
            get => _Final.ToUniversalTime().ToString("O");
            set => _Final = DateTime.Parse(value);
        }

        public Schedule(
            DateTime initial,
            DateTime final
            )
        {
            // No check ties Initial to Final, so any pair of instants is accepted.
            Initial = initial.ToUniversalTime().ToString("O");
            Final = final.ToUniversalTime().ToString("O");
        }
    }

    public class StoreDiscount : Base
    {
        private string _Code;
        private decimal _Price;
        private decimal _FinalPrice;
        private int _LimitePorCliente;

        [JsonProperty("code")]
        public string Code
        {
            get => _Code;
            set =>
                _Code = value.Length <= 20 ?
                      value : throw new ArgumentOutOfRangeException("Code deve ter menos de 20 caracteres.");
        }
        [JsonProperty("price")]
        public decimal Price
        {
            get => _Price;
            set =>
                _Price = value <= 1000000 ?
                       decimal.Parse(value.ToString("N2")) : throw new ArgumentOutOfRangeException("Price deve ser menor que 1.000.000,00");
        }

        [JsonProperty("final_price")]
        public decimal FinalPrice
        {
            get => _FinalPrice;
            set =>
                _FinalPrice = value <= 1000000 ?
                       decimal.Parse(value.ToString("N2")) : throw new ArgumentOutOfRangeException("FinalPrice deve ser menor que 1.000.000,00");
        }

        [JsonProperty("limit")]
        public int LimitePorCliente
        {
            get => _LimitePorCliente;
            // Any int is accepted as the per-customer limit.
            set =>
                _LimitePorCliente = value;
        }

        public StoreDiscount(
          string code,
          decimal price,
          decimal finalPrice,
          int limitePorCliente)
        {
            Code = code;
            // Prices are rounded here and again in the setters, e.g. 10 becomes 10.00. FinalPrice
            // is never compared against Price.
            Price = decimal.Parse(price.ToString("N2"));
            FinalPrice = decimal.Parse(finalPrice.ToString("N2"));
            LimitePorCliente = limitePorCliente;
        }
    }
}
