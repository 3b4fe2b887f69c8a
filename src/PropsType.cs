/// <summary>
/// The two kinds of pickup a Props can be: a gold coin or an N2O bottle.
/// </summary>
public enum PropsType
{
    Gold,
    N2O
}
