/*
 * Validates purchase data and posts it through client.api.Fetch. Each method normalizes CPF/CNPJ
 * input to digits and checks its length and numeric limits, throwing before any request. It then
 * builds a dictionary whose keys become the JSON property names and returns the typed reply.
 * CriarCompra and FinalizarCompra post to the same path and differ only in which fields the
 * payload carries. The manager keeps no state besides the client reference.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net.Http;
using Newtonsoft.Json.Serialization;
using System.Diagnostics.Eventing.Reader;

namespace LANRABEX
{
    public class ComprasManager
    {
        public readonly LanraBexClient client;

        public ComprasManager(LanraBexClient client)
        {
            this.client = client;
        }

        public ApiPostNovaCompraData CriarCompra(
            List<Item> items,
            string cpfOuCnpj
            )
        {

            var payload = new Dictionary<string, dynamic>();

            // Removes every non-digit, e.g. "123.456.789-01" becomes "12345678901" (11 digits,
            // accepted as CPF).
            cpfOuCnpj = Regex.Replace(cpfOuCnpj, @"\D+", "");
            // Unlike the other methods, an empty registration passes here and is sent as "".
            if (cpfOuCnpj != "" && cpfOuCnpj.Length != 11 && cpfOuCnpj.Length != 14) throw new Exception("CPF precisa ter 11 dígitos ou CNPJ precisa ter 14 dígitos.");
            payload.Add("registration", cpfOuCnpj);
            payload.Add("items", items);


            return client.api.Fetch<ApiPostNovaCompraData>(EndPoints.EnviarCompras(), HttpMethod.Post, payload);
        }

        public BaseApiResponseData CancelarCompra(string coupon)
        {
            var payload = new Dictionary<string, dynamic>();

            // The accepted length is 5 to 45 characters inclusive, the same rule Payment.Coupon
            // applies.
            if (coupon.Length < 5 || coupon.Length > 45) throw new ArgumentOutOfRangeException("Coupon precisa ter entre 5 e 45 caracteres.");
            payload.Add("coupon", coupon);

            return client.api.Fetch<BaseApiResponseData>(EndPoints.CancelarCompras(), HttpMethod.Post, payload);
        }

        public ApiPostChecarSaldoData ChecarSaldo(string cpfOuCnpj, decimal saldo)
        {
            cpfOuCnpj = Regex.Replace(cpfOuCnpj, @"\D+", "");
            if (cpfOuCnpj.Length != 11 && cpfOuCnpj.Length != 14) throw new Exception("CPF precisa ter 11 dígitos ou CNPJ precisa ter 14 dígitos.");
            // The valid range is greater than 0 and at most 1,000,000.
            if (saldo <= 0) throw new Exception("Saldo deve ser maior que 0,00");
            if (saldo > 1000000) throw new Exception("Saldo deve ser menor que 1.000.000,00");

            // The "N2" format and Parse round-trip keeps two decimals under the current culture,
            // e.g. 10.456 becomes "10.46", which parses to 10.46.
            var payload = new Dictionary<string, dynamic>
            {
                {"registration", cpfOuCnpj},
                {"balance", decimal.Parse(saldo.ToString("N2"))},
            };

            return client.api.Fetch<ApiPostChecarSaldoData>(EndPoints.ChecarSaldo(), HttpMethod.Post, payload);
        }

        public ApiPostFinalizarCompraData FinalizarCompra(
          List<Item> items,
          List<Discount> discounts,
          Payment payment,
          string cpfOuCnpj = null,
          Identification identification = null
        )
        {

            var payload = new Dictionary<string, dynamic>();

            // Registration is optional: null or empty skips the key, and anything else must reduce
            // to 11 or 14 digits.
            if (!string.IsNullOrEmpty(cpfOuCnpj))
            {
                cpfOuCnpj = Regex.Replace(cpfOuCnpj, @"\D+", "");
                if (cpfOuCnpj.Length != 11 && cpfOuCnpj.Length != 14) throw new Exception("CPF precisa ter 11 dígitos ou CNPJ precisa ter 14 dígitos.");
                payload.Add("registration", cpfOuCnpj);
            }

            // identification is added only when given, while payment, discounts and items are
            // always sent, even as null.
            if (identification != null) payload.Add("identification", identification);
            payload.Add("payment", payment);
            payload.Add("discounts", discounts);
            payload.Add("items", items);

            return client.api.Fetch<ApiPostFinalizarCompraData>(EndPoints.EnviarCompras(), HttpMethod.Post, payload);
        }

        public BaseApiResponseData EnviarTotalDia(int quantity, decimal total, DateTime date)
        {
            // Only upper bounds are checked for quantity and total.
            if (quantity > 1000000) throw new Exception("Quantidade deve ser menor que 1.000.000");
            if (total > 1000000000) throw new Exception("Total deve ser menor que 1.000.000.000,00");

            var payload = new Dictionary<string, dynamic>
            {
                {"quantity", quantity},
                {"total", decimal.Parse(total.ToString("N2"))},
                {"date", date.ToUniversalTime().ToString("O")}
            };

            return client.api.Fetch<BaseApiResponseData>(EndPoints.EnviarTotalDia(), HttpMethod.Post, payload);
        }
    }
}
