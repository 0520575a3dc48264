/*
 * Posts a promotional discount report. Unlike the other calls, the payload carries admin
 * credentials in the body as well. When none are passed, ApiClient.GetAdminUser supplies the same
 * email and token that Fetch already sends as headers.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace LANRABEX
{
    public class RelatoriosManager
    {
        public readonly LanraBexClient client;
        public RelatoriosManager(LanraBexClient client)

        {
            this.client = client;
        }

        public BaseApiResponseData EnviarDescontos(
          List<StoreDiscount> discounts,
          Schedule schedule,
          List<Store> stores,
          AdminUser adminUser = null)
        {
            var payload = new Dictionary<string, dynamic>
            {
                {"admin_user", adminUser ?? client.api.GetAdminUser()},
                {"stores", stores},
                {"schedule", schedule},
                {"discounts", discounts}
            };

            return client.api.Fetch<BaseApiResponseData>(EndPoints.EnviarDescontos(), HttpMethod.Post, payload);
        }
    }
}
