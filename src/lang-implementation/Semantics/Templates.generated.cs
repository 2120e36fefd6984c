/*
 * Provides generic helpers and record structs for a Pascal-style runtime. FuncConverter wraps a
 * delegate that turns one type into another. MyFileOf stores fixed-size struct values in a binary
 * file by marshalling each value to raw bytes and back. Its calls must come in order: Rewrite
 * opens for writing, Reset reopens DataFile (set by Rewrite) for reading, and Close releases both.
 * Three record structs carry a head byte, a text and a tail byte, and convert among one another
 * through explicit operators. DualFileReader reads bytes one at a time from two caller-assigned
 * streams.
 */
using System;
using System.IO;
using PABCSystem;
namespace PABCSystem_implementation______
{
	public class FuncConverter<T, T1>
	{
		/// <summary>
		/// A nonzero flag makes Convert pass each local's default value through RuntimeInitialize
		/// before use.
		/// </summary>
		public static byte InitFlagT;
		public static byte InitFlagT1;
		
		public Func<T,T1> converter;
		public void Initialize()
		{
		}
		
		public FuncConverter(Func<T,T1> _converter)
		{
			Initialize();
			converter = _converter;
		}
		public T1 Convert(T a)
		{
			// The locals start at default(T1) and default(T), and are replaced by
			// RuntimeInitialize's result only when their flag is nonzero.
			T1 b=default(T1);if (InitFlagT1!=0)b=(T1)PABCSystem.PABCSystem.RuntimeInitialize(InitFlagT1,b);
			T c=default(T);if (InitFlagT!=0)c=(T)PABCSystem.PABCSystem.RuntimeInitialize(InitFlagT,c);
			c = a;
			b = converter(c);
			return b;
		}
		protected internal FuncConverter()
		{
			Initialize();
		}
	}
}
namespace MyFileOfT
{
	
	public class MyFileOf<T> where T: struct
	{
		public static byte InitFlag;
		public void Initialize()
		{
		}
		
		public MyFileOf()
		{
			Initialize();
		}
		public void Rewrite(string fname)
		{
			DataFile = new FileInfo(fname);
			// FileMode.Create creates the file or truncates an existing one, so earlier contents
			// are lost.
			Writer = new BinaryWriter(DataFile.Open(FileMode.Create));
		}
		public void Close()
		{
			if (Writer!=null)
			Writer.Close();
			if (Reader!=null)
				Reader.Close();
		}
		public void Reset()
		{
			// Throws if Rewrite has not set DataFile. FileMode.Open also requires the file to
			// exist.
			Reader = new BinaryReader(DataFile.Open(FileMode.Open));
		}
		public void Write(T a)
		{
			// The buffer is exactly ElementSize bytes. For T = int that is 4, so each Write adds 4
			// bytes and each Read consumes 4.
			var b=new byte[ElementSize];
			var h=System.Runtime.InteropServices.GCHandle.Alloc(b, System.Runtime.InteropServices.GCHandleType.Pinned);
			// fDeleteOld is false because the fresh buffer holds no earlier structure to release.
			System.Runtime.InteropServices.Marshal.StructureToPtr(a, h.AddrOfPinnedObject(), false);
			// The pin is needed only while the struct is copied into the buffer, so it is freed
			// before the write.
			h.Free();
			Writer.Write(b);
		}
		public T Read()
		{
			var b=new byte[ElementSize];
			// Throws EndOfStreamException if fewer than ElementSize bytes remain.
			Reader.BaseStream.ReadExactly(b);
			var h=System.Runtime.InteropServices.GCHandle.Alloc(b, System.Runtime.InteropServices.GCHandleType.Pinned);
			var r=System.Runtime.InteropServices.Marshal.PtrToStructure<T>(h.AddrOfPinnedObject());
			h.Free();
			return r;
		}
		internal FileInfo DataFile;
		internal BinaryWriter Writer;		internal static int ElementSize;
		internal BinaryReader Reader;
		static MyFileOf()
		{
			// Runs once per closed type T, so all instances for the same T share one element size.
			ElementSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
		}
	}
}


namespace MyShortString
{
	using System.Runtime.InteropServices;
	
	[StructLayout(LayoutKind.Explicit)]
	public partial struct MyShortString5
	{
		public void Prepare()
		{
		}
		public void Finish()
		{
		}
		/// <summary>
		/// The explicit offsets 0 and 5 make the struct span six bytes.
		/// </summary>
		[FieldOffset(0)]
		internal byte _length;
        [FieldOffset(5)]
		internal byte last;
		internal const byte MaxLength=5;
		public byte Length
		{
			get
			{
				return _length;
			}
		}
		public override string ToString()
		{
			string r="";
			// Assigning this to a string goes through a user-defined conversion from
			// MyShortString5 to string.
			r = this;
			return r;
		}
	}
}


namespace test
{
	 using MyShortString;
	
	public struct ShortStringRecord
	{
		public byte Head;
		public MyShortString5 Text;		public byte Tail;
		public void InitText()
		{
			Text.Prepare();
		}
		public void Validate()
		{
		}
		public static ShortStringRecord GetRandom()
		{
			// InitText calls Prepare on Text before any field is set.
			var r=new ShortStringRecord();r.InitText();
			r.Head = (byte)PABCSystem.PABCSystem.Random(256);
			// Builds a string of Random(5) characters, each from RandomChar. Storing it in Text
			// relies on a conversion from string to MyShortString5.
			r.Text = new string (PABCSystem.PABCSystem.ArrGen<char>(PABCSystem.PABCSystem.Random(5),RandomChar));
			r.Tail = (byte)PABCSystem.PABCSystem.Random(256);
			return r;
		}
		public static char RandomChar(int a)
		{
			// The index argument is ignored. Each character comes from a random byte mapped
			// through ChrAnsi.
			return PABCSystem.PABCSystem.ChrAnsi((byte)PABCSystem.PABCSystem.Random(256));
		}
	}
	
	
	public struct ClippedRecord
	{
		public  byte Head;
		public string Text;
		public  byte Tail;
		public void EnsureText()
		{
			// Replaces null with an empty string, so Text is never null right after this call.
			if (string.IsNullOrEmpty(Text))
				Text = "";
		}
		public ClippedRecord Clone()
		{
			var r=new ClippedRecord();r.EnsureText();
			r.Head = Head;
			r.Text = Text;
			r.Tail = Tail;
			return r;
		}
		public void CopyFrom(ClippedRecord a)
		{
			Head = a.Head;
			Text = a.Text;
			Tail = a.Tail;
		}
		public System.Runtime.InteropServices.GCHandle PinText()
		{
			// The returned pinned handle belongs to the caller, who must call Free on it to unpin
			// the string.
			return System.Runtime.InteropServices.GCHandle.Alloc(Text, System.Runtime.InteropServices.GCHandleType.Pinned);
		}
		public static ClippedRecord GetRandom()
		{
			var r=new ClippedRecord();r.EnsureText();
			r.Head = (byte)PABCSystem.PABCSystem.Random(256);
			// The random text is clipped to MyShortString5.MaxLength, the same limit the
			// conversion from PlainRecord applies.
			r.Text = PABCSystem.PABCSystem.ClipShortString(new string (PABCSystem.PABCSystem.ArrGen<char>(PABCSystem.PABCSystem.Random(5),RandomChar)),MyShortString5.MaxLength);
			r.Tail = (byte)PABCSystem.PABCSystem.Random(256);
			return r;
		}
		public ShortStringRecord ToR2()
		{
			var x=new ShortStringRecord();x.InitText();
			x.Head = Head;
			x.Text = Text;
			x.Tail = Tail;
			return x;
		}
		public static char RandomChar(int a)
		{
			return PABCSystem.PABCSystem.ChrAnsi((byte)PABCSystem.PABCSystem.Random(256));
		}
		public static bool operator ==(ClippedRecord a, ClippedRecord b)
		{
			if (a.Head != b.Head) return false;
			// String inequality compares contents, so equal texts held in different instances
			// still match.
			if (a.Text != b.Text) return false;
			if (a.Tail != b.Tail) return false;
			return true;
		}
		public static bool operator !=(ClippedRecord a, ClippedRecord b)
		{
			if (a.Head != b.Head) return true;
			if (a.Text != b.Text) return true;
			if (a.Tail != b.Tail) return true;
			return false;
		}
	}
	public struct PlainRecord
	{
		public  byte Head;
		public string Text;
		public  byte Tail;
		public void EnsureText()
		{
			if (string.IsNullOrEmpty(Text))
				Text = "";
		}
		public void Validate()
		{
		}
		public static PlainRecord GetRandom()
		{
			var r=new PlainRecord();r.EnsureText();
			r.Head = (byte)PABCSystem.PABCSystem.Random(256);
			r.Text = new string (PABCSystem.PABCSystem.ArrGen<char>(PABCSystem.PABCSystem.Random(5),RandomChar));
			r.Tail = (byte)PABCSystem.PABCSystem.Random(256);
			return r;
		}
		public static explicit operator ClippedRecord(PlainRecord a)
		{
			var b=new ClippedRecord();b.EnsureText();
			b.Head = a.Head;
			// Only this direction clips. Text longer than MaxLength is cut to fit, while the
			// reverse conversion copies Text unchanged.
			b.Text = PABCSystem.PABCSystem.ClipShortString(a.Text,MyShortString5.MaxLength);
			b.Tail = a.Tail;
			return b;
		}
		public static explicit operator ShortStringRecord(PlainRecord a)
		{
			var b=new ShortStringRecord();b.InitText();
			b.Head = a.Head;
			// Goes through the string-to-MyShortString5 conversion, unlike the clipped path, which
			// calls ClipShortString explicitly.
			b.Text = a.Text;
			b.Tail = a.Tail;
			return b;
		}
		public static explicit operator PlainRecord(ClippedRecord a)
		{
			var b=new PlainRecord();b.EnsureText();
			b.Head = a.Head;
			b.Text = a.Text;
			b.Tail = a.Tail;
			return b;
		}
		public static explicit operator PlainRecord(ShortStringRecord a)
		{
			var b=new PlainRecord();b.EnsureText();
			b.Head = a.Head;
			b.Text = a.Text;
			b.Tail = a.Tail;
			return b;
		}
		public static char RandomChar(int a)
		{
			return PABCSystem.PABCSystem.ChrAnsi((byte)PABCSystem.PABCSystem.Random(256));
		}
		public static bool operator ==(PlainRecord a, PlainRecord b)
		{
			if (a.Head != b.Head) return false;
			if (a.Text != b.Text) return false;
			if (a.Tail != b.Tail) return false;
			return true;
		}
		public static bool operator !=(PlainRecord a, PlainRecord b)
		{
			if (a.Head != b.Head) return true;
			if (a.Text != b.Text) return true;
			if (a.Tail != b.Tail) return true;
			return false;
		}
	}
	
	
	public class DualFileReader
	{
		public FileStream FirstStream;
		public FileStream SecondStream;
		public void Initialize()
		{
		}
		
		public bool HasMoreFirst(int a)
		{
			bool r=default(bool);
			// True while Position is before Length. FirstStream must be assigned before the call.
			r = FirstStream.Position < FirstStream.Length;
			return r;
		}
		public int ReadFirst(int a)
		{
			int r=default(int);
			// ReadByte returns 0 to 255, or -1 at the end of the stream.
			r = FirstStream.ReadByte();
			return r;
		}
		public bool HasMoreSecond(int a)
		{
			bool r=default(bool);
			r = SecondStream.Position < SecondStream.Length;
			return r;
		}
		public int ReadSecond(int a)
		{
			int r=default(int);
			r = SecondStream.ReadByte();
			return r;
		}
		public DualFileReader()
		{
			Initialize();
		}
	}
}


namespace PABCSystem
{
	
	/// <summary>
	/// Declares no members and no AttributeUsage, so it only tags the targets it is applied to.
	/// </summary>
	public class MarkerAttribute : Attribute
	{
		public MarkerAttribute()
		{
		}
	}
}
