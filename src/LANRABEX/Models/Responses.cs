/*
 * Reply shapes that ApiClient.Fetch deserializes. Every operation reply derives from
 * BaseApiResponseData, which carries the status "code", and each subclass adds the fields of one
 * operation. ApiUserData, ApiDiscountData, ApiProductData and ApiAddressData are nested shapes and
 * do not derive from Base. Fields absent from the JSON keep their defaults: 0, false or null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net;

namespace LANRABEX
{
    public class BaseApiResponseData : Base
    {
        [JsonProperty("code")]
        public HttpStatusCode Code { get; set; }
    }

    public class ApiPostNovaCompraData : BaseApiResponseData
    {
        [JsonProperty("shop_id")]
        public int ShopId { get; set; }

        [JsonProperty("user")]
        public ApiUserData User { get; set; }

        /// <summary>
        /// The purchase-creation reply carries its discount breakdown here: the per-product entries
        /// and a subtotal.
        /// </summary>
        [JsonProperty("discounts")]
        public ApiDiscountData Discounts { get; set; }
    }

    public class ApiPostFinalizarCompraData : BaseApiResponseData
    {
        [JsonProperty("points")]
        public int Points { get; set; }

        [JsonProperty("balance")]
        public decimal Balance { get; set; }

        [JsonProperty("user")]
        public ApiUserData User { get; set; }
    }

    public class ApiPostBuscarUsuarioData : BaseApiResponseData
    {
        [JsonProperty("user")]
        public ApiUserData User { get; set; }
    }

    public class ApiPostPreCadastrarData : BaseApiResponseData
    {
        [JsonProperty("message")]
        public string Message { get; set; }
    }

    public class ApiPostChecarSaldoData : BaseApiResponseData
    {
        [JsonProperty("has_balance")]
        public bool HasBalance { get; set; }
    }

    public class ApiUserData
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("total_points")]
        public int TotalPoints { get; set; }

        [JsonProperty("total_balance")]
        public decimal TotalBalance { get; set; }

        /// <summary>
        /// Nullable, so an absent field stays null instead of reading as false.
        /// </summary>
        [JsonProperty("email_validated")]
        public bool? EmailValidated { get; set; }

        [JsonProperty("address")]
        public ApiAddressData Address { get; set; }

        [JsonProperty("employee")]
        public bool? Employee { get; set; }
    }

    public class ApiDiscountData
    {
        [JsonProperty("products")]
        public List<ApiProductData> Products { get; set; }

        [JsonProperty("subtotal")]
        public decimal Subtotal { get; set; }
    }

    public class ApiProductData
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("unit_value")]
        public decimal UnitValue { get; set; }

        [JsonProperty("quantity")]
        public decimal Quantity { get; set; }

        [JsonProperty("discount_value")]
        public decimal DiscountValue { get; set; }

        /// <summary>
        /// Nullable, unlike DiscountValue, so a missing discount_item is distinguishable from 0.
        /// </summary>
        [JsonProperty("discount_item")]
        public decimal? DiscountItem { get; set; }
    }

    public class ApiAddressData
    {
        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("district")]
        public string District { get; set; }

        [JsonProperty("adjunct")]
        public string Adjunct { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("zipcode")]
        public string Zipcode { get; set; }
    }



}
