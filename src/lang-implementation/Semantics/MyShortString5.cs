/*
 * Treats the length byte and the MaxLength bytes after it as one span: a count followed by Latin-1
 * codes.
 */
namespace MyShortString
{
	using System.Runtime.InteropServices;
	
	public partial struct MyShortString5
	{
		public static implicit operator MyShortString5(string s)
		{
			var r=new MyShortString5();
			var b=MemoryMarshal.CreateSpan(ref r._length, MaxLength+1);
			// Clipping first keeps the encoded bytes within the span.
			r._length = (byte)System.Text.Encoding.Latin1.GetBytes(PABCSystem.PABCSystem.ClipShortString(s,MaxLength), b.Slice(1));
			return r;
		}
		public static implicit operator string(MyShortString5 a)
		{
			return System.Text.Encoding.Latin1.GetString(MemoryMarshal.CreateReadOnlySpan(ref a._length, MaxLength+1).Slice(1, a._length));
		}
	}
}
