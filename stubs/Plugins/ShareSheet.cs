// Stand-in for the phone's share sheet: no phone is here, so it takes the file and writes a line
// naming it.
using System;

public static class ShareSheet
{
    public static void Share(string filePath)
    {
        Console.WriteLine("[Share] " + filePath);
    }
}
