/*
 * Console demo that builds one static client and calls each operation once in a fixed order,
 * printing every reply serialized back to JSON. The model constructors validate the sample data
 * before any request is sent. An error status makes Fetch throw, and nothing here catches it, so
 * the first failure ends the run and skips the later calls.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace LANRABEX
{
    class Program
    {
        internal static readonly LanraBexClient client = new LanraBexClient(
            apiEmail: "usuario@loja.example",
            apiToken: "YOUR_API_TOKEN",
            apiUrl: Environment.GetEnvironmentVariable("LANRABEX_URL") ?? "https://demo.apilanrabex.com"
        );

        static void Main(string[] args)
        {
            var cpf = "123.456.789-01";
            // The total of 30.00 is passed explicitly because Item does not compute 10.00 × 3.
            var items = new List<Item> { new Item("Bebidas", "Sucos", "Suco de uva 1L", "7891000100103", "lt", 10.00m, 3, 1, 0, 30.00m) };
            // A credit card entry must have at least one installment and a six-character bin, or
            // the Paymethod constructor throws.
            var pagamento = new Payment("CUPOM-00001", 26.00m, new List<Paymethod> { new Paymethod(PaymethodType.CartaoDeCredito, 26.00m, 2, "411111") }, DateTime.Now);

            Mostrar("PreCadastrar", client.usuarios.PreCadastrar(cpf, "(11) 98765-4321"));
            Mostrar("BuscarUsuario", client.usuarios.BuscarUsuario(cpf));
            Mostrar("EnviarDescontos", client.relatorios.EnviarDescontos(
                new List<StoreDiscount> { new StoreDiscount("7891000100103", 10.00m, 8.00m, 2) },
                new Schedule(DateTime.Now.AddHours(-1), DateTime.Now.AddDays(7)),
                new List<Store> { new Store("loja@loja.example", "STORE_TOKEN") }));
            Mostrar("CriarCompra", client.compras.CriarCompra(items, cpf));
            Mostrar("FinalizarCompra", client.compras.FinalizarCompra(items, new List<Discount> { new Discount("7891000100103", 2) }, pagamento, cpf, new Identification("PDV01", "Maria")));
            Mostrar("ChecarSaldo", client.compras.ChecarSaldo(cpf, 1.00m));
            // The same coupon given in the payment is cancelled, within the 5–45 character rule.
            Mostrar("CancelarCompra", client.compras.CancelarCompra("CUPOM-00001"));
            Mostrar("EnviarTotalDia", client.compras.EnviarTotalDia(1, 26.00m, DateTime.Now));
        }

        static void Mostrar(string operacao, object resposta)
        {
            Console.WriteLine($"{operacao}: {JsonConvert.SerializeObject(resposta)}");
        }
    }
}
