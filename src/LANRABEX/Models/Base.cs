/*
 * An empty shared base for the request models and BaseApiResponseData; it adds no members.
 */
using LANRABEX;
using Newtonsoft.Json;

namespace LANRABEX
{
    public class Base
    {
    }
}
