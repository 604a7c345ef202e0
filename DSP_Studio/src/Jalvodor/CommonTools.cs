using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Jalvodor
{
	public class CommonTools
	{
		#region Revision

		/// <summary>
		/// Library version as fixed text, kept apart from the assembly version returned by
		/// Ver_Build.
		/// </summary>
		public static string Ver()
		{
			return "1.0.0"; // Major, Minor, Revision - Mayor, Menor, Revisión
		}

		public static string Ver_Build()
		{
			// Four parts read from the assembly metadata, so it changes with the build settings
			// rather than with this file.
			return ( Assembly.GetExecutingAssembly().GetName().Version.ToString() ); // Major, Minor, Build, Revision - Mayor, Menor, Lanzamiento, Revisión
		}

		#endregion Revision

		#region Date Format
		/// <summary>
		///	Codifica Datetime a STRING
		/// </summary>
		/// <param name="date"> DateTime ( Variable a transformar ) </param>
		/// <returns>Año, mes, día, hora, minuto y segundo sin separadores</returns>
		public static string EncodeDate(DateTime date)
		{
			int Month = date.Month;
			int Day = date.Day;
			int Hour = date.Hour;
			int Minute = date.Minute;
			int Second = date.Second;

			// Month through second are padded to two digits, but the year is not, so the string is
			// 14 characters only for years 1000 to 9999.
			return date.Year.ToString() + (Month <= 9 ? "0" + Month.ToString() : Month.ToString()) + (Day <= 9 ? "0" + Day.ToString() : Day.ToString()) + (Hour <= 9 ? "0" + Hour.ToString() : Hour.ToString()) + (Minute <= 9 ? "0" + Minute.ToString() : Minute.ToString()) + (Second <= 9 ? "0" + Second.ToString() : Second.ToString());
		}

		/// <summary>
		/// Codifica Datetime a un entero
		/// </summary>
		/// <param name="date">El DateTime a codificar</param>
		/// <returns>Un valor entero de 64 bits</returns>
		public static Int64 EncodeDateInt(DateTime date)
		{
			// Packs the fields as decimal digits yyyyMMddHHmmss, two digits per field below the
			// year. The largest value, year 9999, is 99991231235959, well within Int64.
			return (date.Year * (Int64)10000000000) + (date.Month * (Int64)100000000) + (date.Day * (Int64)1000000) + (date.Hour * (Int64)10000) + (date.Minute * (Int64)100) + date.Second;
		}

		/// <summary>
		/// Codifica la diferencia de segundos entre dos fechas
		/// </summary>
		/// <param name="d1">El numero codificado de la primera fecha</param>
		/// <param name="d2">El numero codificado de la segunda fecha</param>
		/// <returns>Un entero de 32 bits</returns>
		public static Int32 EncodeDateDifInt(Int64 d1, Int64 d2)
		{
			// Unpacks the layout built by EncodeDateInt. A nonzero value that is not a valid
			// packed date makes the DateTime constructor throw.
			Int64 s10 = d1 % 100;
			Int64 s20 = d2 % 100;

			Int64 mi10 = (d1 / 100) % 100;
			Int64 mi20 = (d2 / 100) % 100;

			Int64 h10 = (d1 / 10000) % 100;
			Int64 h20 = (d2 / 10000) % 100;

			Int64 d10 = (d1 / 1000000) % 100;
			Int64 d20 = (d2 / 1000000) % 100;

			Int64 mo10 = (d1 / 100000000) % 100;
			Int64 mo20 = (d2 / 100000000) % 100;

			Int64 y10 = d1 / 10000000000;
			Int64 y20 = d2 / 10000000000;

			// 0, which callers store for "never", counts as second 0.
			Int64 bt1 = d1 == 0 ? 0 : EncodeDateIntTimer(new DateTime((int)y10, (int)mo10, (int)d10, (int)h10, (int)mi10, (int)s10));
			Int64 bt2 = d2 == 0 ? 0 : EncodeDateIntTimer(new DateTime((int)y20, (int)mo20, (int)d20, (int)h20, (int)mi20, (int)s20));

			// Positive when d1 is later than d2, and capped above at Int32.MaxValue. With d2 == 0,
			// any real d1 counts from year 1, which is about 6.3e10 seconds, so the result is
			// always the cap.
			return (Int32)Math.Min(bt1 - bt2, Int32.MaxValue);
		}

		/// <summary>
		/// Codifica Datetime a un entero temporal
		/// </summary>
		/// <param name="date">El DateTime a codificar</param>
		/// <returns>Un valor entero de 64 bits</returns>
		public static Int64 EncodeDateIntTimer(DateTime date)
		{
			// Whole seconds since DateTime.MinValue. Fractions are truncated and DateTimeKind is
			// ignored.
			TimeSpan span = new TimeSpan(date.Ticks);
			return ((Int64)span.TotalSeconds);
		}

		/// <summary>
		/// Codifica Datetime a un entero temporal de milisegundos
		/// </summary>
		/// <param name="date">Datetime con hora</param>
		/// <returns>Un valor entero de 64 bits</returns>
		public static Int64 EncodeTick(DateTime date)
		{
			// Whole milliseconds since DateTime.MinValue, on the same basis as EncodeDateIntTimer.
			TimeSpan span = new TimeSpan(date.Ticks);
			return ((Int64)span.TotalMilliseconds);
		}

		#endregion Date Format

		#region Encode/decode string

		private static byte[] bytes = Encoding.ASCII.GetBytes("CHANGEME");

		public static string Encrypt(string originalString)
		{
			// An empty string is rejected the same way as null.
			if (string.IsNullOrEmpty(originalString))
			{
				throw new ArgumentNullException("Error Encrypt.");
			}

			DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();

			MemoryStream memoryStream = new MemoryStream();

			CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateEncryptor(bytes, bytes), CryptoStreamMode.Write);

			StreamWriter writer = new StreamWriter(cryptoStream);

			writer.Write(originalString);

			// The writer is flushed first so its buffered characters reach the crypto stream.
			// FlushFinalBlock then writes the padded last block, and without it the output is
			// truncated.
			writer.Flush();
			cryptoStream.FlushFinalBlock();
			writer.Flush();

			// GetBuffer returns the whole internal buffer, so Length limits the output to the
			// bytes actually written.
			return Convert.ToBase64String(memoryStream.GetBuffer(), 0, Convert.ToInt32(memoryStream.Length));
		}

		public static string Decrypt(string cryptedString)
		{
			if (string.IsNullOrEmpty(cryptedString))
			{
				throw new ArgumentNullException("Error Decrypt.");
			}

			DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
			// Input must be Base64 text produced by Encrypt; other text throws FormatException.
			MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString));
			CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoProvider.CreateDecryptor(bytes, bytes), CryptoStreamMode.Read);
			StreamReader reader = new StreamReader(cryptoStream);

			return reader.ReadToEnd();
		}

		#endregion Encode/decode string
	}
}
