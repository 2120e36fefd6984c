/*
 * Builds 20 random records and writes them to records1.dat through a ShortStringRecord conversion
 * and to records2.dat through ClippedRecord.ToR2. It then prints whether the two files hold the
 * same bytes, and whether reading records1.dat back gives each clipped record in order.
 */
using System;
using System.IO;
using System.Linq;
using MyFileOfT;
using PABCSystem_implementation______;
namespace test
{
	public static class Program
	{
		public static void Main()
		{
			var a=PABCSystem.PABCSystem.ArrGen<PlainRecord>(20, i => PlainRecord.GetRandom());
			var f=new MyFileOf<ShortStringRecord>();
			f.Rewrite("records1.dat");
			foreach (var x in Array.ConvertAll(a, new FuncConverter<PlainRecord,ShortStringRecord>(p => (ShortStringRecord)p).Convert))
				f.Write(x);
			f.Close();
			var g=new MyFileOf<ShortStringRecord>();
			g.Rewrite("records2.dat");
			foreach (var x in a)
				g.Write(((ClippedRecord)x).ToR2());
			g.Close();
			var d=new DualFileReader();
			d.FirstStream = File.OpenRead("records1.dat");
			d.SecondStream = File.OpenRead("records2.dat");
			// TakeWhile stops each index sequence at the first index where HasMore is false, so
			// each side ends where its file ends.
			var n=Enumerable.Range(0, int.MaxValue);
			Console.WriteLine("Files equal: {0}", n.TakeWhile(d.HasMoreFirst).Select(d.ReadFirst).SequenceEqual(n.TakeWhile(d.HasMoreSecond).Select(d.ReadSecond)));
			d.FirstStream.Close();
			d.SecondStream.Close();
			// f was closed after writing, so it is reopened here for reading.
			f.Reset();
			Console.WriteLine("Records equal: {0}", a.All(x => (PlainRecord)f.Read() == (PlainRecord)(ClippedRecord)x));
			f.Close();
		}
	}
}
