/// <summary>
/// Colour of a block. Saved as an int by DictionaryBinaryHelper, so the order must not change.
/// </summary>
public enum BlockType
{
    ORANGE,
    BLUE,
    GREEN,
    RED,
    YELLOW,
    PURPLE
}
