// Stand-in for the NativeShare plugin: Share prints what would be shared.
using System;

public class NativeShare
{
    string file, subject, text;

    public NativeShare AddFile(string filePath)
    {
        file = filePath;
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Console.WriteLine("share: " + file + " " + subject + " " + text);
    }
}
