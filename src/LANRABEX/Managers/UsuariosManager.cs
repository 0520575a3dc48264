/*
 * Looks up or pre-registers a customer by CPF/CNPJ through client.api.Fetch. Both methods reduce
 * their inputs to digits and check lengths, throwing before any request, and then post a
 * string-only payload.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace LANRABEX.api.Managers
{
    public class UsuariosManager
    {
        public readonly LanraBexClient client;

        public UsuariosManager(LanraBexClient client)
        {
            this.client = client;
        }

        public ApiPostBuscarUsuarioData BuscarUsuario(string cpfOuCnpj)
        {
            // A null value makes Regex.Replace throw ArgumentNullException. Otherwise formatting
            // is dropped, e.g. "12.345.678/0001-90" becomes 14 digits and is accepted as CNPJ.
            cpfOuCnpj = Regex.Replace(cpfOuCnpj, @"\D+", "");
            if (cpfOuCnpj.Length != 11 && cpfOuCnpj.Length != 14) throw new Exception("CPF precisa ter 11 dígitos ou CNPJ precisa ter 14 dígitos.");

            var payload = new Dictionary<string, string>
            {
                {"registration", cpfOuCnpj},
            };

            return client.api.Fetch<ApiPostBuscarUsuarioData>(EndPoints.BuscarUsuario(), HttpMethod.Post, payload);
        }

        public ApiPostPreCadastrarData PreCadastrar(string cpfOuCnpj, string telefone)
        {
            cpfOuCnpj = Regex.Replace(cpfOuCnpj, @"\D+", "");
            if (cpfOuCnpj.Length != 11 && cpfOuCnpj.Length != 14) throw new Exception("CPF precisa ter 11 dígitos ou CNPJ precisa ter 14 dígitos.");

            // Formatting is stripped so that "(11) 98765-4321" becomes "11987654321": 11 digits, 2
            // for the area code and 9 for the number.
            telefone = Regex.Replace(telefone, @"\D+", "");
            if (telefone.Length != 11) throw new Exception("Telefone deve conter 11 dígitos, 2 para DDD e 9 para o número.");

            var payload = new Dictionary<string, string>
            {
                {"registration", cpfOuCnpj},
                {"phone", telefone},
            };

            return client.api.Fetch<ApiPostPreCadastrarData>(EndPoints.PreCadastro(), HttpMethod.Post, payload);
        }
    }
}
