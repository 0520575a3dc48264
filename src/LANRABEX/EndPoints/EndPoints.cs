/*
 * Holds the relative path of each API operation. ApiClient.Fetch appends these to the base address
 * after trimming the leading slash, and the purchase and finish-purchase calls share the same
 * shops path.
 */
namespace LANRABEX
{
    public static class EndPoints
    {
        public static string EnviarCompras() => "/admin/api/v2/shops";

        public static string EnviarTotalDia() => "/admin/api/v2/shops/overall";

        public static string EnviarDescontos() => "/admin/reports/v2/discount_stores";

        public static string CancelarCompras() => "/admin/api/v2/shops/cancel";

        public static string BuscarUsuario() => "/admin/api/v2/users/get";

        public static string ChecarSaldo() => "/admin/api/v2/shops/check_balance";

        public static string PreCadastro() => "/admin/api/v2/users/pre_registration";
    }
}
