/// <summary>
/// Names three track kinds, valued 0, 1 and 2 in declaration order.
/// </summary>
public enum TypePiste
{
    Hub,
    Arene,
    Float
}
