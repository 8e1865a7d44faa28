/// <summary>
/// Lets IsNullOrEmpty be called as an extension, even on null.
/// </summary>
public static class StringExtension
{
    public static bool IsNullOrEmpty(this string self)
    {
        return string.IsNullOrEmpty(self);
    }
}
