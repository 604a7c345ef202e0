/*
 * Reads an XML skin description and applies it to a Windows Forms form. A window element sets the
 * start position and the size mode, a background element can load an image and resize the form to
 * it, and each text element adds a Label. Skin_Parser walks the XML with a forward-only reader and
 * passes each attribute string through the attrParser overloads, which turn keywords into enum
 * numbers or convert numbers. Parsed values are kept in locals across elements, so window must
 * come before background for Background sizing to apply. Later text elements reuse position, font,
 * name and colour values from earlier elements unless they set them again.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Jalvodor
{
	public class Skins
	{
		#region Enumerated

		// define the WindowType enumerated type
		public enum WindowType
		{
			def = 0,
			Window,
			Dialog,
			Tool,
			Splash
		};

		// define the WindowPos enumerated type
		public enum WindowPos
		{
			def = 0,
			Center,
			Top,
			Bottom,
			Left,
			Right,
			TopLeft,
			TopRight,
			BottomLeft,
			BottomRight
		};

		// define the WindowSize enumerated type
		public enum WindowSize
		{
			def = 0,        // Default size
			Window,         // Window size
			Desktop,        // Same as desktop
			Background      // Same as background
		};

		// define the align for text
		public enum Align
		{
			def = 0,
			Center,
			Left = 4,
			Right
		};

		#endregion Enumerated

		#region Skins

		/// <summary>
		/// Holds the message of the last exception caught by Skin_Parser; it is shared by all
		/// callers and is not cleared after a successful parse.
		/// </summary>
		public static string Error;

		/// <summary>
		/// Numeric overload: lowercases the value, then either maps a keyword to an enum number (an
		/// unknown word gives 0) or converts it to an Int32; for example key "pos" with "TopRight"
		/// returns 7, which is WindowPos.TopRight.
		/// </summary>
		private static int attrParser(string _key, int _def, int _parm, string _read) // Parse una propiedad numérica
		{
			int lTmp = 0;
			String str = _read.ToLower(); // Lee toda la cadena y la pasa a minusculas

			switch (_key)
			{
				case "type":		// Traslación a propiedades enumeradas
					_def = 0;
					if (str == "window") _def = 1;
					if (str == "dialog") _def = 2;
					if (str == "tool") _def = 3;
					if (str == "splash") _def = 4;
					break;

				case "pos":
					_def = 0;
					if (str == "center") _def = 1;
					if (str == "top") _def = 2;
					if (str == "bottom") _def = 3;
					if (str == "left") _def = 4;
					if (str == "right") _def = 5;
					if (str == "topleft") _def = 6;
					if (str == "topright") _def = 7;
					if (str == "bottomleft") _def = 8;
					if (str == "bottomright") _def = 9;
					break;

				// Only "background" (3) and "desktop" (2) give a non-default mode; any other text
				// leaves 0, WindowSize.def.
				case "size":
					_def = 0;
					if (str == "def") _def = 0;
					if (str == "background") _def = 3;
					if (str == "desktop") _def = 2;
					break;

				// These numbers follow Align, where Left is declared as 4 and Right as 5.
				case "align":
					_def = 0;
					if (str == "center") _def = 1;
					if (str == "left") _def = 4;
					if (str == "right") _def = 5;
					break;

				// A failed conversion is swallowed and the caller's _def comes back unchanged, so
				// "abc" for x with _def 0 yields 0.
				case "x": case "y": // Conversión de Numerico
				case "w": case "h":
					try
					{
						_def = Convert.ToInt32(str);
					}
					catch (Exception)
					{
					}
					break;

				// Keywords return absolute offsets derived from _parm (right is _parm - 8, center
				// is _parm / 2); a number instead multiplies _def, so with _def 10 the value "3"
				// gives 30, and non-numeric text gives 0.
				case "column": // Conversión de Numerico con Posicionamiento por columnas
					lTmp = 0;
					switch (str)
					{
						case "left":
							_def = 0;
							return _def;

						case "right":
							_def = (_parm - 8);
							return _def;

						case "center":
							_def = _parm / 2;
							return _def;

						default:
							try
							{
								lTmp = Convert.ToInt32(str);
							}
							catch (Exception)
							{ }
							break;
					}
					_def *= lTmp;
					break;

				// Same scheme as column, with top, bottom and center as the keywords.
				case "line": // Conversión de Numerico con Posicionamiento por linea
					lTmp = 0;
					switch (str)
					{
						case "top":
							_def = 0;
							return _def;

						case "bottom":
							_def = (_parm - 8);
							return _def;

						case "center":
							_def = _parm / 2;
							return _def;

						default:
							try
							{
								lTmp = Convert.ToInt32(str);
							}
							catch (Exception)
							{ }
							break;
					}
					_def *= lTmp;
					break;

				// Colours are decimal Int32 values later passed to Color.FromArgb, so the top byte
				// is alpha: -1 is opaque white, and values below 16777216 are fully transparent.
				case "color":
				case "colorbg":
					try
					{
						_def = Convert.ToInt32(str);
					}
					catch (Exception)
					{}
					break;
			}
			return _def;
		}

		/// <summary>
		/// String overload: file, name and font return the lowercased value; any other key returns
		/// _def.
		/// </summary>
		private static string attrParser(string _key, string _def, int _parm, string _read) // Parse una propiedad String
		{
			String str = _read.ToLower();

			switch (_key)
			{
				case "file":
					_def = str;
					break;

				case "name":
					_def = str;
					break;

				case "font":
					_def = str;
					break;
			}
			return _def;
		}

		/// <summary>
		/// Any exception, such as a missing file, malformed XML or an unreadable image, is caught,
		/// stored in Error and reported as false; labels added before the failure stay on the form.
		/// </summary>
		public static bool Skin_Parser(ref Form _form, string _localize, string _skin) // Parsea los datos recibidos
		{
			WindowSize _size = WindowSize.def;
			int _pos = 0;
			int _x = 0;
			int _y = 0;

			string _text = "";
			string _image = "";
			string _name = "";
			string _font_name = "";

			int _align = 0;
			int lTmp = 0; // Variable temporal General

			int _fg = 0;
			int _bga = 0;

			try
			{
				System.Xml.XmlTextReader xReader = new System.Xml.XmlTextReader(_skin);
				// With no resolver the reader does not fetch external resources such as DTDs.
				xReader.XmlResolver = null;

				while (xReader.Read())
				{
					if (xReader.NodeType == XmlNodeType.Element)
					{
						if (xReader.Name == "window")
						{
							for (int x = 0; x < xReader.AttributeCount; x++) // Recogida de propiedades
							{
								// After MoveToAttribute, xReader.Name is the attribute's name,
								// which is why the same property is compared per attribute.
								xReader.MoveToAttribute(x);
								if (xReader.Name == "pos") _pos = attrParser("pos", 0, 0, xReader.Value.ToString());
								if (xReader.Name == "size") lTmp = attrParser("size", 0, 0, xReader.Value.ToString());
								if (xReader.Name == "x") _x = attrParser("x", 0, 0, xReader.Value.ToString());
								if (xReader.Name == "y") _y = attrParser("y", 0, 0, xReader.Value.ToString());
							}

							_size = (WindowSize)lTmp; // Configuración

							// Only Center (1) is applied; other positions are parsed but have no
							// effect here.
							if (_pos == 1) _form.StartPosition = FormStartPosition.CenterScreen; // Show Window in center of Screen
						}

						if (xReader.Name == "background")
						{
							for (int x = 0; x < xReader.AttributeCount; x++) // Recogida de propiedades
							{
								xReader.MoveToAttribute(x);
								if (xReader.Name == "file") _image = attrParser("file", "", 0, xReader.Value.ToString());
								if (xReader.Name == "color") _fg = attrParser("color", 0, 0, xReader.Value.ToString());
							}

							// The image is loaded only when the size mode is Background; with no
							// file attribute _image is empty and FromFile throws, ending the
							// parse.
							if (_size == WindowSize.Background)
							{
								Bitmap _bmp = (Bitmap)Bitmap.FromFile(_image);
								_form.BackgroundImage = _bmp; // Set image to back a window
								_form.Height = _bmp.Height; // Modificar tamaño de ventana
								_form.Width = _bmp.Width; // Modificar tamaño de ventana
							}
						}

						if (xReader.Name == "text")
						{
							xReader.MoveToContent();

							// Only the background colour is reset for each text element; all other
							// label settings carry over.
							_bga = 0;

							for (int x = 0; x < xReader.AttributeCount; x++) // Recogida de propiedades
							{
								xReader.MoveToAttribute(x);
								if (xReader.Name == "name") _name = attrParser("name", "", 0, xReader.Value.ToString());
								if (xReader.Name == "color")
								{
									_fg = attrParser("color", 0, 0, xReader.Value.ToString());
								}
								if (xReader.Name == "colorbg")
								{
									_bga = attrParser("colorbg", 0, 0, xReader.Value.ToString());
								}
								if (xReader.Name == "font") _font_name = attrParser("font", "Arial", 0, xReader.Value.ToString());
								if (xReader.Name == "x") _x = attrParser("x", 0, 0, xReader.Value.ToString());
								if (xReader.Name == "y") _y = attrParser("y", 0, 0, xReader.Value.ToString());
								if (xReader.Name == "align") _align = attrParser("align", 0, 0, xReader.Value.ToString());
							}

							// Returns from the last attribute to the element so that ReadString
							// reads its text content.
							xReader.MoveToElement();
							_text = xReader.ReadString();

							Label newlabel = new Label();
							newlabel.AutoSize = true;
							newlabel.Font = new Font(_font_name, 10, FontStyle.Regular, GraphicsUnit.Point, 0);
							newlabel.ForeColor = Color.FromArgb(_fg);
							newlabel.BackColor = Color.FromArgb(_bga);
							newlabel.Location = new Point(_x, _y);
							newlabel.Name = _name;
							newlabel.Size = new Size(_form.Width, _form.Height);
							newlabel.TabIndex = 0;
							newlabel.Text = _text;

							// Align.def (0) matches no case and leaves the label's default
							// alignment.
							switch ((Align)_align)
							{
								case Align.Left:
									newlabel.TextAlign = ContentAlignment.MiddleLeft;
									break;

								case Align.Right:
									newlabel.TextAlign = ContentAlignment.MiddleRight;
									break;

								case Align.Center:
									newlabel.TextAlign = ContentAlignment.MiddleCenter;
									break;
							}

							_form.Controls.Add(newlabel);
						}
					}
				}
				xReader.Close();
			}
			catch (System.Exception err)
			{
				Error = err.Message;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Searches only the form's top-level controls and changes the first one whose Name matches
		/// exactly. Names from the skin are lowercased by attrParser, so _name must be lowercase to
		/// find them.
		/// </summary>
		public static bool Subst_Text(ref Form _form, string _name, string _text)
		{
			for (int x = 0; x < _form.Controls.Count; x++)
			{
				if (_form.Controls[x].Name == _name)
				{
					_form.Controls[x].Text = _text;
					return true;
				}
			}
			return false;
		}

		#endregion Skins

		#region Revision

		public static string Ver()
		{
			return "1.0.0"; // Major, Minor, Revision - Mayor, Menor, Revisión
		}

		/// <summary>
		/// Reports the four-part version of the assembly that contains this class.
		/// </summary>
		public static string Ver_Build()
		{
			return (Assembly.GetExecutingAssembly().GetName().Version.ToString()); // Major, Minor, Build, Revision - Mayor, Menor, Lanzamiento, Revisión
		}

		#endregion Revision
	} // Skins
}
