namespace LANRABEX
{
    class Program
    {
        internal static readonly LanraBexClient client = new LanraBexClient(
            apiEmail: "usuario@loja.example",
            apiToken: "YOUR_API_TOKEN",
            apiUrl: "https://demo.apilanrabex.com"
        );

        static void Main(string[] args)
        {

        }
    }
}
