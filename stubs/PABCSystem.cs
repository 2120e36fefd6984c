// Stand-in for PascalABC.NET's system unit (PABCSystem.PABCSystem): only the members that
// Templates.generated.cs calls, written from those calls.
using System;
namespace PABCSystem
{
	public static class PABCSystem
	{
		public static int Random(int n)
		{
			return System.Random.Shared.Next(n);
		}
		public static T[] ArrGen<T>(int count, Func<int,T> gen)
		{
			var r=new T[count];
			for (var i=0; i<count; i++)
				r[i] = gen(i);
			return r;
		}
		// The one-byte code page is Latin-1: each code 0..255 is its own character.
		public static char ChrAnsi(byte b)
		{
			return (char)b;
		}
		public static string ClipShortString(string s, int len)
		{
			if (s.Length > len)
				return s.Substring(0, len);
			return s;
		}
		// FuncConverter calls it only when an InitFlag is set; the value is handed back.
		public static object RuntimeInitialize(byte kind, object value)
		{
			return value;
		}
	}
}
