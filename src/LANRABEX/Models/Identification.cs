/*
 * Point-of-sale terminal and operator labels that FinalizarCompra sends as "identification". Both
 * setters cap the length at 20 characters, and the constructor assigns through them, so the limits
 * are checked at creation.
 */
using Newtonsoft.Json;
using System;

namespace LANRABEX
{
    public class Identification : Base
    {
        [JsonProperty("pdv")]
        public string Pdv
        {
            get => _Pdv;
            set =>
                _Pdv = value.Length <= 20 ?
                      value : throw new ArgumentOutOfRangeException("PDV deve ter menos de 20 caracteres.");
        }

        [JsonProperty("operator")]
        public string Operator
        {
            get => _Operator;
            set =>
                _Operator = value.Length <= 20 ?
                      value : throw new ArgumentOutOfRangeException("Operator deve ter menos de 20 caracteres.");
        }

        private string _Pdv;
        private string _Operator;

        public Identification(
            string pdv,
            string @operator)
        {
            Pdv = pdv;
            Operator = @operator;
        }
    }
}
