/*
 * Tests run the SIN2IMG entry point in-process: missing arguments must print usage, and extraction
 * must write the input from the marker bytes onward, or the whole input when no marker exists.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class ProgramTests
{
    /// <summary>
    /// The args array is wrapped as the single entry-point parameter.
    /// </summary>
    static void Run(params string[] args) => Assembly.Load("SIN2IMG").EntryPoint.Invoke(null, new object[] { args });

    static byte[] Extract(byte[] sin)
    {
        // Each call gets a fresh temp directory, so runs never share files.
        string dir = Directory.CreateTempSubdirectory().FullName;
        string infile = Path.Combine(dir, "System.sin"), outfile = Path.Combine(dir, "System.img");
        File.WriteAllBytes(infile, sin);
        Run(infile, outfile);
        return File.ReadAllBytes(outfile);
    }

    [Theory]
    [InlineData]
    [InlineData("System.sin")] // the output file left out
    public void MissingArgumentsPrintUsage(params string[] args)
    {
        var output = new StringWriter();
        // Redirected globally and not restored afterwards.
        Console.SetOut(output);
        Run(args);
        Assert.Contains("Usage: System.Sin System.Img", output.ToString());
    }

    [Theory]
    [InlineData("010203")]
    [InlineData("5858A0300000001000000FFFF000000000000B5959")] // a false match at an odd hex character
    public void ExtractWritesFromTheMarkerOn(string header)
    {
        byte[] image = Convert.FromHexString("0300000001000000FFFF000000000000").Concat("REALIMAGE"u8.ToArray()).ToArray();
        // The expected output is the image alone, so every header byte before the marker must be
        // dropped.
        Assert.Equal(image, Extract(Convert.FromHexString(header).Concat(image).ToArray()));
    }

    [Fact]
    public void ExtractWithoutMarkerCopiesTheWholeFile()
    {
        byte[] sin = "NO MARKER HERE"u8.ToArray();
        Assert.Equal(sin, Extract(sin));
    }
}
