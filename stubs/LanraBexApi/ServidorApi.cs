// Stand-in do servidor da API LANRABEX (https://www.apilanrabex.com), que não pode ser alcançado aqui.
// Serve em memória os caminhos de src/LANRABEX/EndPoints/EndPoints.cs, para o exemplo e os testes.
// Uso: dotnet run --project stubs/LanraBexApi -- http://127.0.0.1:5080/
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace LanraBexApi
{
    public class ServidorApi
    {
        private class Usuario
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("total_points")]
            public int TotalPoints { get; set; }

            [JsonProperty("total_balance")]
            public decimal TotalBalance { get; set; }
        }

        private class Compra
        {
            public Usuario Usuario;
            public int Points;
            public decimal Cashback;

            public void Creditar(int sinal)
            {
                if (Usuario == null) return;
                Usuario.TotalPoints += sinal * Points;
                Usuario.TotalBalance += sinal * Cashback;
            }
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Usuario> usuarios = new Dictionary<string, Usuario>();
        private readonly Dictionary<string, Compra> compras = new Dictionary<string, Compra>();
        private readonly List<JToken> descontos = new List<JToken>();
        private readonly Dictionary<DateTime, JObject> totaisDia = new Dictionary<DateTime, JObject>();
        private int ultimaCompra;

        public ServidorApi(string prefixo)
        {
            listener.Prefixes.Add(prefixo);
        }

        static void Main(string[] args)
        {
            var prefixo = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            new ServidorApi(prefixo).Iniciar();
            Console.WriteLine($"Stand-in da API LANRABEX em {prefixo} (Ctrl+C para parar)");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Iniciar()
        {
            listener.Start();
            new Thread(Atender) { IsBackground = true }.Start();
        }

        public void Parar() => listener.Close();

        private void Atender()
        {
            while (true)
            {
                HttpListenerContext contexto;
                try { contexto = listener.GetContext(); }
                catch (Exception) { return; }

                var texto = new StreamReader(contexto.Request.InputStream).ReadToEnd();
                var corpo = JsonConvert.DeserializeObject<JObject>(texto, new JsonSerializerSettings { FloatParseHandling = FloatParseHandling.Decimal });
                var resposta = Responder(contexto.Request.Url.AbsolutePath, corpo ?? new JObject());

                var buffer = Encoding.UTF8.GetBytes(new JObject { ["response"] = resposta }.ToString(Formatting.None));
                contexto.Response.StatusCode = (int)resposta["code"];
                contexto.Response.ContentType = "application/json";
                contexto.Response.OutputStream.Write(buffer, 0, buffer.Length);
                contexto.Response.Close();
            }
        }

        private JObject Responder(string caminho, JObject corpo)
        {
            var registration = (string)corpo["registration"];
            usuarios.TryGetValue(registration ?? "", out var usuario);

            switch (caminho)
            {
                case "/admin/api/v2/users/pre_registration":
                    if (usuario != null) return Erro(HttpStatusCode.Conflict, "Usuário já cadastrado.");
                    usuarios[registration] = new Usuario();
                    return Ok(new JObject { ["message"] = $"Usuário {registration} pré-cadastrado." });

                case "/admin/api/v2/users/get":
                    if (usuario == null) return Erro(HttpStatusCode.NotFound, "Usuário não encontrado.");
                    return Ok(new JObject { ["user"] = JObject.FromObject(usuario) });

                case "/admin/reports/v2/discount_stores":
                    foreach (var desconto in corpo["discounts"])
                    {
                        desconto["initial"] = corpo["schedule"]["initial"];
                        desconto["final"] = corpo["schedule"]["final"];
                        descontos.Add(desconto);
                    }
                    return Ok(new JObject());

                case "/admin/api/v2/shops":
                    if (corpo["payment"] == null) return NovaCompra(corpo, usuario);
                    if (registration != null && usuario == null) return Erro(HttpStatusCode.NotFound, "Usuário não encontrado.");
                    return FinalizarCompra(corpo, usuario);

                case "/admin/api/v2/shops/check_balance":
                    if (usuario == null) return Erro(HttpStatusCode.NotFound, "Usuário não encontrado.");
                    return Ok(new JObject { ["has_balance"] = usuario.TotalBalance >= (decimal)corpo["balance"] });

                case "/admin/api/v2/shops/cancel":
                    var coupon = (string)corpo["coupon"];
                    if (!compras.TryGetValue(coupon, out var compra)) return Erro(HttpStatusCode.NotFound, "Cupom não encontrado.");
                    compra.Creditar(-1);
                    compras.Remove(coupon);
                    return Ok(new JObject());

                case "/admin/api/v2/shops/overall":
                    totaisDia[((DateTime)corpo["date"]).Date] = corpo;
                    return Ok(new JObject());

                default:
                    return Erro(HttpStatusCode.NotFound, "Caminho desconhecido.");
            }
        }

        private JObject NovaCompra(JObject corpo, Usuario usuario)
        {
            var agora = DateTime.UtcNow;
            var produtos = new JArray();
            decimal subtotal = 0;
            foreach (var item in corpo["items"])
            {
                decimal valor = (decimal)item["unit_value"], quantidade = (decimal)item["quantity"];
                subtotal += valor * quantidade;

                var desconto = descontos.LastOrDefault(d => (string)d["code"] == (string)item["code"]
                    && (DateTime)d["initial"] <= agora && agora <= (DateTime)d["final"]);
                if (desconto == null) continue;

                var valorDesconto = ((decimal)desconto["price"] - (decimal)desconto["final_price"]) * Math.Min(quantidade, (int)desconto["limit"]);
                subtotal -= valorDesconto;
                produtos.Add(new JObject { ["code"] = item["code"], ["unit_value"] = valor, ["quantity"] = quantidade, ["discount_value"] = valorDesconto });
            }

            return Ok(new JObject
            {
                ["shop_id"] = ++ultimaCompra,
                ["user"] = usuario != null ? JObject.FromObject(usuario) : null,
                ["discounts"] = new JObject { ["products"] = produtos, ["subtotal"] = subtotal }
            });
        }

        private JObject FinalizarCompra(JObject corpo, Usuario usuario)
        {
            var coupon = (string)corpo["payment"]["coupon"];
            if (compras.ContainsKey(coupon)) return Erro(HttpStatusCode.Conflict, "Cupom já utilizado.");

            var total = (decimal)corpo["payment"]["total"];
            var compra = new Compra { Usuario = usuario, Points = (int)Math.Floor(total), Cashback = Math.Round(total * 0.05m, 2) };
            compras[coupon] = compra;
            compra.Creditar(1);

            return Ok(new JObject
            {
                ["points"] = compra.Points,
                ["balance"] = usuario?.TotalBalance ?? 0,
                ["user"] = usuario != null ? JObject.FromObject(usuario) : null
            });
        }

        private static JObject Ok(JObject dados)
        {
            dados["code"] = (int)HttpStatusCode.OK;
            return dados;
        }

        private static JObject Erro(HttpStatusCode code, string message) =>
            new JObject { ["code"] = (int)code, ["message"] = message };
    }
}
