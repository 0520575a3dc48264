/*
 * Integration tests that run LanraBexClient against the in-memory ServidorApi on a free loopback
 * port and check its managers both on round trips and on argument checks. ServidorFixture is
 * created once and shared by every test in LanraBexClientTests through IClassFixture, so users,
 * coupons, discounts and the purchase counter persist from test to test. Each test therefore uses
 * its own registration number and coupon so that no test depends on another.
 */
using LanraBexApi;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace LANRABEX.Tests
{
    public class ServidorFixture : IDisposable
    {
        public readonly ServidorApi servidor;
        public readonly LanraBexClient client;

        public ServidorFixture()
        {
            // Binding to port 0 makes the OS choose a free port, which is read back and released
            // so the HttpListener can take it.
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)livre.LocalEndpoint).Port}";
            livre.Stop();

            // HttpListener prefixes must end with a slash, so one is added here, while the client
            // gets the URL without it.
            servidor = new ServidorApi(url + "/");
            servidor.Iniciar();
            // The login and token are fixed test values; the stub's Responder reads only the path
            // and the JSON body, never the credentials.
            client = new LanraBexClient("usuario@loja.example", "TOKEN_DE_TESTE", url);
        }

        /// <summary>
        /// Closing the listener makes GetContext throw, which ends the stub's background thread.
        /// </summary>
        public void Dispose() => servidor.Parar();
    }

    public class LanraBexClientTests : IClassFixture<ServidorFixture>
    {
        private readonly LanraBexClient client;

        public LanraBexClientTests(ServidorFixture fixture)
        {
            client = fixture.client;
        }

        /// <summary>
        /// Only the code, unit value and quantity vary between tests; every other constructor
        /// argument is the same each time.
        /// </summary>
        private static Item NovoItem(string code, decimal unitValue, decimal quantity) =>
            new Item("Bebidas", "Sucos", "Suco de uva", code, "lt", unitValue, quantity, 1, 0, null);

        /// <summary>
        /// The single item is priced at the full total, and one credit card payment covers it.
        /// Because payment is present, the stub handles the request as a finalization and gives 404
        /// if the registration was never pre-registered.
        /// </summary>
        private ApiPostFinalizarCompraData Finalizar(string cpf, string coupon, decimal total) =>
            client.compras.FinalizarCompra(
                new List<Item> { NovoItem("SUCO", total, 1) },
                new List<Discount>(),
                new Payment(coupon, total, new List<Paymethod> { new Paymethod(PaymethodType.CartaoDeCredito, total, 2, "411111") }, DateTime.Now),
                cpf,
                new Identification("PDV01", "Maria"));

        [Fact]
        public void PreCadastrar_registra_o_cliente()
        {
            var resposta = client.usuarios.PreCadastrar("100.000.000-01", "(11) 98765-4321");

            Assert.Equal(HttpStatusCode.OK, resposta.Code);
            // The stub echoes the registration it received, so this expects the formatted CPF to
            // arrive as digits only.
            Assert.Contains("10000000001", resposta.Message);
        }

        [Fact]
        public void BuscarUsuario_encontra_o_cliente_pre_cadastrado()
        {
            client.usuarios.PreCadastrar("22.333.444/0001-55", "11987654321");

            // The lookup uses the unformatted CNPJ, so the lookup only succeeds if both forms
            // resolve to the same registration key; a freshly pre-registered user starts with zero
            // points and zero balance.
            var user = client.usuarios.BuscarUsuario("22333444000155").User;

            Assert.Equal(0, user.TotalPoints);
            Assert.Equal(0m, user.TotalBalance);
        }

        [Fact]
        public void EnviarDescontos_volta_na_compra_aberta()
        {
            var enviado = client.relatorios.EnviarDescontos(
                new List<StoreDiscount> { new StoreDiscount("UVA", 10.00m, 8.00m, 2) },
                new Schedule(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1)),
                new List<Store> { new Store("loja@loja.example", "TOKEN_DA_LOJA") });

            // Worked example: UVA 3 × 10.00 plus PERA 1 × 5.00 gives 35.00. UVA's discount is
            // (10.00 − 8.00) × min(3, limit 2) = 4.00, so the subtotal is 31.00. PERA has no
            // discount and is not listed. An empty registration means no user.
            var discounts = client.compras.CriarCompra(new List<Item> { NovoItem("UVA", 10.00m, 3), NovoItem("PERA", 5.00m, 1) }, "").Discounts;

            Assert.Equal(HttpStatusCode.OK, enviado.Code);
            var produto = Assert.Single(discounts.Products);
            Assert.Equal("UVA", produto.Code);
            Assert.Equal(4.00m, produto.DiscountValue);
            Assert.Equal(31.00m, discounts.Subtotal);
        }

        [Fact]
        public void CriarCompra_abre_compras_seguidas_para_o_cliente()
        {
            client.usuarios.PreCadastrar("300.000.000-03", "11987654321");
            var items = new List<Item> { NovoItem("MACA", 2.50m, 4) };

            var primeira = client.compras.CriarCompra(items, "300.000.000-03");
            var segunda = client.compras.CriarCompra(items, "300.000.000-03");

            // The stub increments one counter per open purchase, and xUnit runs the tests of one
            // class one after another, so consecutive calls differ by exactly one.
            Assert.Equal(primeira.ShopId + 1, segunda.ShopId);
            Assert.NotNull(segunda.User);
            Assert.Empty(segunda.Discounts.Products);
            // 2.50 × 4 = 10.00, and MACA has no discount, so the product list is empty.
            Assert.Equal(10.00m, segunda.Discounts.Subtotal);
        }

        [Fact]
        public void FinalizarCompra_credita_pontos_e_cashback()
        {
            client.usuarios.PreCadastrar("400.000.000-04", "11987654321");

            var resposta = Finalizar("400.000.000-04", "CUPOM-FINALIZAR", 123.45m);

            // Points are the floor of the total: 123.45 gives 123. Cashback is 123.45 × 0.05 =
            // 6.1725, rounded to 6.17. This is a fresh user, so the balance is that amount alone.
            Assert.Equal(123, resposta.Points);
            Assert.Equal(6.17m, resposta.Balance);
            Assert.Equal(123, resposta.User.TotalPoints);
        }

        [Fact]
        public void ChecarSaldo_compara_com_o_cashback_do_cliente()
        {
            client.usuarios.PreCadastrar("500.000.000-05", "11987654321");
            Finalizar("500.000.000-05", "CUPOM-SALDO", 100.00m);

            // A total of 100.00 credits 5.00 cashback, and the stub checks balance >= requested,
            // so 5.00 passes and 5.01 fails.
            Assert.True(client.compras.ChecarSaldo("500.000.000-05", 5.00m).HasBalance);
            Assert.False(client.compras.ChecarSaldo("500.000.000-05", 5.01m).HasBalance);
        }

        [Fact]
        public void CancelarCompra_estorna_e_esquece_o_cupom()
        {
            client.usuarios.PreCadastrar("600.000.000-06", "11987654321");
            Finalizar("600.000.000-06", "CUPOM-CANCELAR", 50.00m);

            Assert.Equal(HttpStatusCode.OK, client.compras.CancelarCompra("CUPOM-CANCELAR").Code);

            // Cancelling credits the purchase again with a negative sign, undoing both points and
            // cashback. It also removes the coupon, so a second cancel gives 404.
            Assert.Equal(0, client.usuarios.BuscarUsuario("600.000.000-06").User.TotalPoints);
            var erro = Assert.Throws<WebException>(() => client.compras.CancelarCompra("CUPOM-CANCELAR"));
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)erro.Response).StatusCode);
        }

        [Fact]
        public void EnviarTotalDia_e_aceito()
        {
            // The stub only stores the body under the date and answers OK, so only the status code
            // is checked.
            Assert.Equal(HttpStatusCode.OK, client.compras.EnviarTotalDia(42, 1234.56m, DateTime.Now).Code);
        }

        [Fact]
        public void Managers_recusam_valores_fora_das_regras_antes_de_enviar()
        {
            // Assert.Throws matches the exact type, so these lines expect a plain Exception and
            // not a subclass. Only the coupon lengths expect ArgumentOutOfRangeException.
            Assert.Throws<Exception>(() => client.usuarios.BuscarUsuario("123.456.789-0"));
            Assert.Throws<Exception>(() => client.compras.CriarCompra(new List<Item>(), "123456789012"));
            Assert.Throws<Exception>(() => client.usuarios.PreCadastrar("12345678901", "1198765432"));
            Assert.Throws<ArgumentOutOfRangeException>(() => client.compras.CancelarCompra("1234"));
            Assert.Throws<ArgumentOutOfRangeException>(() => client.compras.CancelarCompra(new string('9', 46)));
            Assert.Throws<Exception>(() => client.compras.ChecarSaldo("12345678901", 0));
            Assert.Throws<Exception>(() => client.compras.ChecarSaldo("12345678901", 1000000.01m));
            Assert.Throws<Exception>(() => client.compras.EnviarTotalDia(1000001, 1, DateTime.Now));
            Assert.Throws<Exception>(() => client.compras.EnviarTotalDia(1, 1000000000.01m, DateTime.Now));
        }

        [Fact]
        public void Modelos_recusam_cartao_sem_parcelas_ou_bin_e_unidade_desconhecida()
        {
            // A debit card without the third argument must throw ArgumentNullException. A credit
            // card with a four-digit last argument and cash with the third argument set are
            // expected to be refused.
            Assert.Throws<ArgumentNullException>(() => new Paymethod(PaymethodType.CartaoDeDebito, 10, null, "411111"));
            Assert.Throws<ArgumentOutOfRangeException>(() => new Paymethod(PaymethodType.CartaoDeCredito, 10, 1, "4111"));
            Assert.Throws<ArgumentException>(() => new Paymethod(PaymethodType.Dinheiro, 10, 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => NovoItem("UVA", 1, 1000001));
            Assert.Throws<ArgumentOutOfRangeException>(() => new Item("Bebidas", "Sucos", "Suco", "UVA", "xx", 1, 1, 1, 0, null));
        }

        [Fact]
        public void Erro_do_servidor_chega_ao_chamador()
        {
            // This registration is never pre-registered, so the stub answers 404, and the client
            // is expected to surface it as a WebException carrying the response.
            var erro = Assert.Throws<WebException>(() => client.usuarios.BuscarUsuario("999.999.999-99"));

            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)erro.Response).StatusCode);
        }
    }
}
