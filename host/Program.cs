// The start: does Unity's part and no more. Filled in with GameManager.
public static class Program
{
    public static void Main(string[] args)
    {
        System.Console.WriteLine("The game's start comes with GameManager.");
    }
}
