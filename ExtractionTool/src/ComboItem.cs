/// <summary> 
/// Item pairing an index with a symbol
/// </summary>
public sealed class ComboItem
{
    private char _symbol;
    private int _index;

    /// <summary> 
    /// Constructor
    /// </summary>
    public ComboItem(int index, char symbol)
    {
        _symbol = symbol;
        _index = index;
    }

    /// <summary> 
    /// Gets the symbol
    /// </summary>
    public char GetSymbol()
    {
        return _symbol;
    }

    /// <summary> 
    /// Gets the index
    /// </summary>
    public int GetIndex()
    {
        return _index;
    }

    /// <summary> 
    /// Gets the drive letter (the symbol)
    /// </summary>
    public char GetDriveLetter()
    {
        return _symbol;
    }

    /// <summary> 
    /// Gets the ripper's drive number (the index)
    /// </summary>
    public int GetDriveNumber()
    {
        return _index;
    }

    /// <summary>
    /// List controls show an item through ToString, so only the symbol appears; the index stays
    /// hidden.
    /// </summary>
    public override string ToString()
    {
        return _symbol.ToString();
    }
}
