namespace LANRABEX
{
    /// <summary>
    /// Item.UnitType accepts only these exact names, compared case-sensitively.
    /// </summary>
    public enum UnitType
    {
        pc,  //perça
		cx,  //caixa
		cj,  //conjunto
		pt,  //pote
		kg,  //quilo
        jg,  //jogo
        um,  //unidade
        lt,  //litro
        mt,  //metro
        pr,  //par
        hr,  //hora
    }
}
