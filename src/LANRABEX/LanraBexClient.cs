/*
 * Entry point that builds one ApiClient from the credentials and passes itself to the three
 * managers. The managers reach that shared ApiClient through the public api field. A null apiUrl
 * selects ApiClient's default address.
 */
using LANRABEX.api.Managers;
namespace LANRABEX
{
    public class LanraBexClient
    {
        public readonly ApiClient api;

        public readonly ComprasManager compras;
        public readonly UsuariosManager usuarios;
        public readonly RelatoriosManager relatorios;

        public LanraBexClient(
            string apiEmail,
            string apiToken,
            string apiUrl = null
            )
        {
            api = new ApiClient(apiEmail, apiToken, apiUrl);

            compras = new ComprasManager(this);
            usuarios = new UsuariosManager(this);
            relatorios = new RelatoriosManager(this);
        }
    }
}
