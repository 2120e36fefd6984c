/*
 * xUnit tests that run Program.Main and check what it prints, then test each part it relies on:
 * short strings, record conversions, the two-stream reader, the converter and typed files.
 */
using System;
using System.IO;
using MyFileOfT;
using MyShortString;
using PABCSystem_implementation______;
using test;
using Xunit;

public class Tests
{
	[Fact]
	public void ProgramChecksItsRecords()
	{
		var dir=Directory.CreateTempSubdirectory().FullName;
		var old=Directory.GetCurrentDirectory();
		var o=new StringWriter();
		// Main uses relative file names, so changing the working directory keeps its files in the
		// temporary directory.
		Directory.SetCurrentDirectory(dir);
		Console.SetOut(o);
		Program.Main();
		Directory.SetCurrentDirectory(old);
		// Removing carriage returns lets the expected text match on systems that end lines with
		// "\r\n".
		Assert.Equal("Files equal: True\nRecords equal: True\n", o.ToString().Replace("\r", ""));
	}

	[Fact]
	public void ShortStringKeepsAnsiTextAndClipsLongText()
	{
		// All four characters are below 256, so each fits one Latin-1 byte; the NUL counts toward
		// the length.
		MyShortString5 s = "\u00e9\u00ff\u0080\u0000";
		Assert.Equal(4, s.Length);
		Assert.Equal("\u00e9\u00ff\u0080\u0000", s.ToString());
		s = "abcdefg";
		Assert.Equal(5, s.Length);
		Assert.Equal("abcde", s.ToString());
	}

	[Fact]
	public void RecordsConvertAndCompare()
	{
		var p=new PlainRecord { Head = 1, Text = "abcdefg", Tail = 2 };
		var c=(ClippedRecord)p;
		Assert.Equal("abcde", c.Text);
		var h=c.PinText();
		Assert.Same(c.Text, h.Target);
		h.Free();
		Assert.False(h.IsAllocated);
		Assert.True((PlainRecord)c.ToR2() == (PlainRecord)c);
		// Two of the seven characters are clipped, so the round trip differs.
		Assert.True((PlainRecord)(ShortStringRecord)p != p);
		var e=new PlainRecord();
		e.EnsureText();
		Assert.True((PlainRecord)(ShortStringRecord)e == e);
	}

	[Fact]
	public void DualFileReaderReadsBothFiles()
	{
		var a=Path.GetTempFileName();
		var b=Path.GetTempFileName();
		File.WriteAllBytes(a, new byte[] { 7, 8 });
		File.WriteAllBytes(b, new byte[] { 9 });
		var d=new DualFileReader { FirstStream = File.OpenRead(a), SecondStream = File.OpenRead(b) };
		Assert.Equal(7, d.ReadFirst(0));
		Assert.Equal(9, d.ReadSecond(0));
		// After one byte from each file, only the two-byte file has more.
		Assert.True(d.HasMoreFirst(1));
		Assert.False(d.HasMoreSecond(1));
		Assert.Equal(8, d.ReadFirst(1));
		Assert.False(d.HasMoreFirst(2));
		d.FirstStream.Close();
		d.SecondStream.Close();
	}

	[Fact]
	public void FuncConverterServesArrayConvertAll()
	{
		var a=Array.ConvertAll(new[] { 1, 2 }, new FuncConverter<int,string>(x => "n" + x).Convert);
		Assert.Equal(new[] { "n1", "n2" }, a);
	}

	[Fact]
	public void MyFileOfWritesAndReadsElements()
	{
		new MyFileOf<ShortStringRecord>().Close();
		var name=Path.GetTempFileName();
		var a=new[] { (ShortStringRecord)new PlainRecord { Head = 1, Text = "\u00e9xyz", Tail = 2 }, (ShortStringRecord)new PlainRecord { Head = 3, Text = "", Tail = 4 } };
		var f=new MyFileOf<ShortStringRecord>();
		f.Rewrite(name);
		foreach (var x in a)
			f.Write(x);
		f.Close();
		// Two records take 16 bytes, so each record takes 8 bytes whether its text has four
		// characters or none.
		Assert.Equal(2 * 8, new FileInfo(name).Length);
		f.Reset();
		foreach (var x in a)
			Assert.True((PlainRecord)f.Read() == (PlainRecord)x);
		f.Close();
	}
}
