/// <summary>
/// Plain holder nesting a data class with name, headUrl and Coins.
/// </summary>
public class WeChatData
{
    public class data
    {
        public string name;
        public string headUrl;

        public int Coins;
    }
}
