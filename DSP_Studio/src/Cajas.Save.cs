/*
 * Persists cabinet data as XML and holds the EQ band types that data is built from. Save writes
 * every placed cabinet in cajas, with its edit buffer and stored memories, plus the named groups,
 * into a temporary file that then replaces the project file; Save_Lib_Export does the same swap
 * for one MemoriasLib entry. Load_Models streams a model-definition file, checked first by
 * HashFile, into the first free slots of modelos, and it attaches each later preset element to the
 * model read last. Caught failures in all three give a false return, with the message left in the
 * shared error field. SetEQ and SetsEQ keep raw values in private fields and let their properties
 * apply clamping and the bypass lock, while their Clone methods copy the raw fields directly.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace DSP_Studio
{
    public partial class Cajas
    {
        /// <summary>
        /// Upper bound on the cajas slots Save walks. It is a public static field, not a constant,
        /// so its value at the moment of the call decides how many slots are read.
        /// </summary>
        public static int MAX_CAJAS = 256;
        /// <summary>
        /// Number of modelos slots Load_Models searches for a free entry, one whose Id equals "?".
        /// A model element that finds no free slot in this range is not stored.
        /// </summary>
        public static int MAX_MODELOS = 256;
        /// <summary>
        /// Per-cabinet memory count. Load_Models resets presets 0 to MAX_MEMORIAS - 1, and Save
        /// uses it as the exclusive upper end of the memory range. With 32, the masks n &amp; 0x1F
        /// in Save leave every index in that range unchanged.
        /// </summary>
        public static int MAX_MEMORIAS = 32;
        /// <summary>
        /// Number of groups entries Save checks; only entries with a non-empty Name are written.
        /// </summary>
        public static int MAX_GROUPS = 64;


        /// <summary>
        /// Exports the library memory at index _pos as a one-memory XML file at _file. The XML is
        /// built in _file plus ".tmp" and copied over _file only after writing succeeds, so a
        /// failure while writing leaves any existing _file untouched and returns false with the
        /// message in error. The writer is created outside the try, and so is the swap, so
        /// exceptions from those steps reach the caller instead of becoming a false return.
        /// </summary>
        public bool Save_Lib_Export(string _file,int _pos)
        {
            string archivo = _file;
            string archivo2 = _file + ".tmp";
            XmlTextWriter xml = new XmlTextWriter(archivo2, System.Text.Encoding.ASCII);

            xml.Formatting = System.Xml.Formatting.Indented;
            xml.WriteStartDocument();

            try
            {                
                xml.WriteStartElement("memories");
            
                // _pos is not range-checked. An index outside MemoriasLib throws inside the try,
                // so the call returns false with the exception message in error.
                int x = _pos;                
                xml.WriteStartElement("memory");
                // Pos records the index the memory was exported from, e.g. 3 for _pos 3.
                xml.WriteAttributeString("Name", Convert.ToString(MemoriasLib[x].Name));
                xml.WriteAttributeString("Pos", x.ToString());
                xml.WriteAttributeString("Preset", Convert.ToString(MemoriasLib[x].Preset));
                xml.WriteAttributeString("Polarity", Convert.ToString(MemoriasLib[x].Polarity));
                // The Delay attribute here carries Delay_mts, while Save's memory elements write
                // Sets.Delay under the same attribute name.
                xml.WriteAttributeString("Delay", Convert.ToString(MemoriasLib[x].Delay_mts));
                xml.WriteAttributeString("GainLow", Convert.ToString(MemoriasLib[x].GainLow));
                xml.WriteAttributeString("GainHigh", Convert.ToString(MemoriasLib[x].GainHigh));
                xml.WriteAttributeString("GainMuteLow", Convert.ToString(MemoriasLib[x].GainMuteLow));
                xml.WriteAttributeString("GainMuteHigh", Convert.ToString(MemoriasLib[x].GainMuteHigh));
                xml.WriteAttributeString("LimiterLow", Convert.ToString(MemoriasLib[x].LimiterLow));
                xml.WriteAttributeString("LimiterHigh", Convert.ToString(MemoriasLib[x].LimiterHigh));

                // Always writes the six SetsV2 bands (MAX_SETS_EQV2), with Channel numbered from
                // 1. The five-band Sets array is not exported here, whatever the driver.
                for (int y = 0; y < SetsEQ.MAX_SETS_EQV2; y++)
                {
                    xml.WriteStartElement("EQ");
                    xml.WriteAttributeString("Channel", (y + 1).ToString());
                    xml.WriteAttributeString("Filter", Convert.ToString(MemoriasLib[x].SetsV2[y].Filter));
                    xml.WriteAttributeString("Fq", Convert.ToString(MemoriasLib[x].SetsV2[y].Fq));
                    xml.WriteAttributeString("Gain", Convert.ToString(MemoriasLib[x].SetsV2[y].Gain));
                    xml.WriteAttributeString("Q", Convert.ToString(MemoriasLib[x].SetsV2[y].Q));
                    xml.WriteAttributeString("Order", Convert.ToString(MemoriasLib[x].SetsV2[y].Order));
                    xml.WriteAttributeString("Bypass", Convert.ToString(MemoriasLib[x].SetsV2[y].Bypass));
                    xml.WriteEndElement();
                }
                // Closes the memory element; the next call closes memories, which is the
                // document's root.
                xml.WriteEndElement();

                xml.WriteEndElement();
                
            }
            catch (Exception De)
            {
                // Only the temporary file has been touched at this point. It is closed and left on
                // disk, and _file keeps its previous content.
                error = De.Message;
                xml.Close();
                return false;
            }
            
            xml.Close();
            // File.Delete does not throw when _file is missing, so a first export works. Between
            // this delete and the copy, the target briefly does not exist.
            File.Delete(archivo);
            File.Copy(archivo2, archivo);
            // The temporary file is removed only after the copy succeeds.
            File.Delete(archivo2);
            
            return true;
        }

        /// <summary>
        /// Loads model definitions into modelos and returns true on success. The file is chosen by
        /// config.Manufacturer and must pass HashFile before any parsing. Elements are read in
        /// document order: a model inside models claims the first free modelos slot and becomes the
        /// current model, and each later preset element fills a preset of that current model. Any
        /// exception, such as a missing file, malformed XML or a non-numeric number attribute,
        /// returns false with the message in error; models stored before the failure remain in
        /// modelos.
        /// </summary>
        public bool Load_Models()
        {
            // b_models and b_preset record whether the reader is inside a models or preset
            // element. They are set on the start tag and cleared on the matching end tag.
            bool b_models = false;
            bool b_preset = false;

            // Index into modelos of the model that later preset elements belong to. -1 means there
            // is none, either before the first stored model or after a model for which no free
            // slot was found.
            int actual_modelo = -1;

            // This is a relative name, resolved against the process's current directory.
            // Manufacturer 1 switches to the other file name; any other value keeps this one.
            string archivo = "cabinets.models";

            if (config.Manufacturer == 1)
            {
                archivo = "cabinetsTO.models";
            }


            // If the file fails the HashFile check, the method returns false without parsing it,
            // and modelos is not touched.
            if (!HashFile(archivo, false))
            {
                return false;
            }
                           

            try
            {
                XmlTextReader reader = new XmlTextReader(archivo);
                // A null XmlResolver stops the reader from resolving external resources, such as a
                // DTD the file refers to.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (reader.NodeType==XmlNodeType.Element)
                    {
                        #region Todos

                        // Name tests lower-case the element name, so MODELS, Models and models all
                        // match.
                        if (reader.Name.ToLower() == "models")
                        {
                            b_models = true;
                        }

                        
                        if (reader.Name.ToLower() == "preset")
                        {
                            b_preset = true;
                        }




                        // Preset elements are handled wherever they appear. They need not sit
                        // inside models; they only need to come after a stored model.
                        if (reader.Name.ToLower() == "preset")
                        {
                            if (b_preset == true
                                )
                            {
                                // A preset with no memory attribute, or an empty one, goes to
                                // preset 1. A non-numeric value makes Convert.ToInt32 throw, and
                                // the whole load returns false.
                                int id = 1;
                                String nombre = "";
                                String imagen = "";
                                String comment = "";

                                // A preset seen while no model is current leaves the while loop,
                                // not just this element. The rest of the file is skipped, the
                                // reader is closed, and the method still returns true.
                                if (actual_modelo == -1)
                                {
                                    break;
                                }


                                // A preset with no attributes is skipped by the continue below,
                                // which moves straight to the next node, so nothing is stored for
                                // it.
                                if (reader.HasAttributes)
                                {
                                    for(int x = 0;x< reader.AttributeCount;x++)
                                    {
                                        reader.MoveToAttribute(x);
                                        // Attributes are matched by lower-cased name, and unknown
                                        // attributes are ignored.
                                        if (reader.Name.ToLower() == "name")
                                        {
                                            nombre = reader.Value.ToString();
                                           
                                            continue;
                                        }
                                        if (reader.Name.ToLower() == "memory")
                                        {

                                            if (reader.Value!="")
                                            {
                                                id = Convert.ToInt32(reader.Value);
                                            }
                                            
                                            continue;
                                        }

                                        if (reader.Name.ToLower() == "image")
                                        {
                                            imagen = reader.Value.ToString();
                                            continue;
                                        }

                                        if (reader.Name.ToLower() == "comment")
                                        {
                                            comment = reader.Value.ToString();
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                                
                                // id is used directly as the Presets index, e.g. memory="3" fills
                                // Presets[3] of the current model. Posicion gets the memory
                                // number, and Enabled marks the preset as defined in the file; the
                                // defaults written when the model was created leave Enabled
                                // unassigned.
                                modelos[actual_modelo].Presets[id].Posicion = id;
                                modelos[actual_modelo].Presets[id].Nombre = nombre;
                                modelos[actual_modelo].Presets[id].Imagen = imagen;
                                modelos[actual_modelo].Presets[id].Comentario = comment;
                                modelos[actual_modelo].Presets[id].Enabled = true;


                            }; // main.preset


                        };//Nombre preset





                        // Model elements are only read while inside models; a model element
                        // outside it is ignored. actual_modelo is reset first, so if no slot is
                        // found, the presets that follow have no current model.
                        if (reader.Name.ToLower() == "model")
                        {
                            if (b_models == true) // main
                            {

                                actual_modelo = -1;

                                // Defaults used when an attribute is absent: name and model "?",
                                // one channel, driver "NET", type 0, every feature flag false,
                                // temperature channel 2, 8 memories, FQ 48000 and Dante 0.
                                String nombre = "?";
                                String imagen = "";
                                String imageoff = "";
                                String imagebck = "";
                                String imageselect = "";
                                String imagefocus = "";
                                // Free slots are recognised by Id "?". A model element without a
                                // model attribute is therefore stored with Id "?", its slot still
                                // counts as free, and the next model element overwrites it.
                                String modelo = "?";

                                string pdf = "";
                                string help = "";


                                int chanels = 1;
                                String driver = "NET";
                                int type = 0;
                                bool dBClip = false;
                                bool Mute = false;
                                bool Temperature = false;
                                bool SpeakerCheck = false;
                                bool StandBy = false;
                                bool Signal = false;
                                int TempChanel = 2;
                                int Memories = 8;
                                
                                int FQ;
                                int Dante;

                                FQ = 48000;
                                Dante = 0;

                                if (reader.HasAttributes)
                                {
                                    for (int x = 0; x < (reader.AttributeCount); x++)
                                    {
                                        reader.MoveToAttribute(x);

                                        #region name
                                        if (reader.Name.ToLower() == "name")
                                        {
                                            nombre= reader.Value.ToString();
                                            continue;
                                        }
                                        #endregion

                                        #region model
                                        if (reader.Name.ToLower() == "model")
                                        {
                                            modelo = reader.Value.ToString();
                                            continue;
                                        }
                                        #endregion


                                        #region chanels
                                        // Numeric attributes keep their default when the value is
                                        // empty. A non-numeric value throws from Convert.ToInt32
                                        // and ends the load with false.
                                        if (reader.Name.ToLower() == "chanels")
                                        {
                                            if (reader.Value != "")
                                            {
                                                chanels = Convert.ToInt32(reader.Value);
                                            }
                                            continue;
                                        }
                                        #endregion

                                        #region dbclip
                                        // Flag attributes become true only for the text "true", in
                                        // any letter case. "1", "yes" or anything else leaves them
                                        // false.
                                        if (reader.Name.ToLower() == "dbclip")
                                        {
                                            if (reader.Value.ToLower() == "true")
                                            {
                                                dBClip = true;
                                            }
                                            continue;
                                        }
                                        #endregion


                                        #region temperature
                                        if (reader.Name.ToLower() == "temperature")
                                        {
                                            if (reader.Value.ToLower() == "true")
                                            {
                                                Temperature = true;
                                            }
                                            continue;
                                        }
                                        #endregion


                                        #region mute
                                        if (reader.Name.ToLower() == "mute")
                                        {
                                            if (reader.Value.ToLower() == "true")
                                            {
                                                Mute = true;
                                            };

                                            continue;
                                        }
                                        #endregion

                                        #region speakercheck
                                        if (reader.Name.ToLower() == "speakercheck")
                                        {
                                            if (reader.Value.ToLower() == "true")
                                            {
                                                SpeakerCheck = true;
                                            };

                                            continue;
                                        }
                                        #endregion



                                        #region temperature
                                        if (reader.Name.ToLower() == "temperature")
                                        {

                                            if (reader.Value.ToLower() != "")
                                            {
                                                TempChanel = Convert.ToInt32(reader.Value);
                                            };


                                            continue;
                                        }
                                        #endregion


                               
                                        #region signal
                                        if (reader.Name.ToLower() == "signal")
                                        {
                                            if (reader.Value.ToLower() == "true")
                                            {
                                                Signal = true;
                                            }
                                            continue;
                                        }
                                        #endregion

                                        #region FQ
                                        if (reader.Name.ToLower() == "fq")
                                        {

                                            if (reader.Value != "")
                                            {
                                                FQ = Convert.ToInt32(reader.Value);
                                             
                                            }

                                            continue;
                                        }
                                        #endregion
                                        
                                        #region memories
                                        if (reader.Name.ToLower() == "memories")
                                        {

                                            if (reader.Value != "")
                                            {
                                                Memories = Convert.ToInt32(reader.Value);
                                            }

                                            continue;
                                        }
                                        #endregion

                                        #region image
                                        if (reader.Name.ToLower() == "image")
                                        {
                                            imagen = reader.Value.ToString();
                                            continue;
                                        }
                                        #endregion

                                        #region imageoff
                                        if (reader.Name.ToLower() == "imageoff")
                                        {
                                            imageoff = reader.Value.ToString();
                                            continue;
                                        }
                                        #endregion

                                        #region background
                                        if (reader.Name.ToLower() == "background")
                                        {
                                            imagebck = reader.Value.ToString();
                                            continue;
                                        }
                                        #endregion

                                        #region select
                                        if (reader.Name.ToLower() == "select")
                                        {
                                            imageselect = reader.Value.ToString();
                                            continue;
                                        }
                                        #endregion

                                        #region focus
                                        if (reader.Name.ToLower() == "focus")
                                        {
                                            imagefocus = reader.Value.ToString();
                                            continue;
                                        }
                                        #endregion

                                        #region driver
                                        if (reader.Name.ToLower() == "driver")
                                        {
                                            driver = reader.Value.ToString();
                                            continue;
                                        }
                                        #endregion

                                        #region type
                                        // type is the only numeric attribute whose parse failure
                                        // is caught. type="abc" leaves 0, and parsing carries on
                                        // with the next attribute.
                                        if (reader.Name.ToLower() == "type")
                                        {
                                            type = 0;
                                            try
                                            {
                                                type = Convert.ToInt32(reader.Value);
                                                continue;
                                            }
                                            catch
                                            {
                                                continue;
                                            }
                                        }
                                        #endregion

                                        #region standby
                                        if (reader.Name.ToLower() == "standby")
                                        {                                          
                                            if (reader.Value.ToLower() == "true")
                                            {
                                                StandBy = true;
                                            }                                           
                                                continue;
                                            
                                        }
                                        #endregion


                                        #region pdf
                                        if (reader.Name.ToLower() == "pdf")
                                        {
                                            pdf = reader.Value.ToString();
                                            continue;
                                        }
                                        #endregion

                                        #region help
                                        if (reader.Name.ToLower() == "help")
                                        {
                                            help = reader.Value.ToString();
                                            continue;
                                        }
                                        #endregion

                                        #region dante
                                        // Unlike the other numeric attributes, dante has no
                                        // empty-value check, so dante="" throws a FormatException
                                        // and the load returns false.
                                        if (reader.Name.ToLower() == "dante")
                                        {
                                            Dante = Convert.ToInt32(reader.Value);
                                            continue;
                                        }
                                        #endregion

                                    };
                                } ; // atributos
                                
                                
                                // A linear scan from index 0 looks for an Id equal to "?", so each
                                // model takes the lowest free slot.
                                for (int n1=0;n1<MAX_MODELOS;n1++)
                                {
                                    if (modelos[n1].Id=="?")
                                    {
                                        // All parsed values are copied into the slot before its
                                        // presets and images are set. Id is written here; unless
                                        // its value is "?", that marks the slot as used for later
                                        // searches.
                                        modelos[n1].Nombre = nombre;
                                        modelos[n1].Tipo = type;
                                        modelos[n1].Driver = driver;

                                        modelos[n1].Id = modelo;
                                        modelos[n1].dBClip = dBClip;
                                        modelos[n1].Signal = Signal;
                                        modelos[n1].Temperature = Temperature;
                                        modelos[n1].TemperatureChanels = TempChanel;
                                        modelos[n1].Mute=Mute;
                                        modelos[n1].SpeakerCheck = SpeakerCheck;
                                        modelos[n1].Memories = Memories;
                                        modelos[n1].Chanels = chanels;
                                        modelos[n1].StandBy = StandBy;
                                        modelos[n1].Pdf = pdf;
                                        modelos[n1].HtmlHelp = help;
                                        modelos[n1].FQ = FQ;
                                        modelos[n1].Dante = Dante;
                                        
                                        // Every memory of the new model is reset to a default
                                        // name, PRESET0 to PRESET31, and a default image under
                                        // config.Path. Posicion is set here to the model's slot
                                        // index n1, whereas presets read later from the file store
                                        // their memory number.
                                        for (int n2 = 0; n2 < MAX_MEMORIAS; n2++)
                                        {
                                            modelos[n1].Presets[n2].Posicion = n1;
                                            modelos[n1].Presets[n2].Nombre = "PRESET" + n2.ToString();
                                            modelos[n1].Presets[n2].Imagen = config.Path + "data/PS.jpg";
                                            modelos[n1].Presets[n2].Comentario="";
                                        }


                                        // Each image is loaded in its own try with an empty catch.
                                        // A missing or unreadable file skips only that image and
                                        // leaves whatever the slot's field held before.
                                        try
                                        {
                                            if (imagen != "")
                                            {

                                                modelos[n1].Icono = (Bitmap)Image.FromFile(imagen);
                                            }
                                        }
                                        catch
                                        {


                                        }


                                        
                                        try
                                        {
                                            if (imageoff != "")
                                            {
                                                modelos[n1].Icono_Off = (Bitmap)Image.FromFile(imageoff);
                                        
                                            }

                                        }
                                        catch
                                        {


                                        }



                                        try
                                        {
                                            if (imagebck != "")
                                            {
                                                modelos[n1].Icono_Back = (Bitmap)Image.FromFile(imagebck);
                                            }

                                        }

                                        catch
                                        {

                                        }


                                        try
                                        {
                                            if (imagefocus != "")
                                            {
                                                modelos[n1].Icono_Focus = (Bitmap)Image.FromFile(imagefocus);
                                            }
                                        }

                                        catch
                                        {

                                        }


                                        try
                                        {
                                            if (imageselect != "")
                                            {
                                                modelos[n1].Icono_Select = (Bitmap)Image.FromFile(imageselect);
                                            }

                                        }
                                        catch
                                        {

                                        }

                                        // The slot becomes the current model for the preset
                                        // elements that follow, and break stops the search so that
                                        // one model takes one slot.
                                        actual_modelo = n1;
                                                                                
                                        break;
                                    }
                                }
                            };// główna
                        };//Nombre

                        #endregion

                    }
                    // Leaving models stops later model elements from being read. Leaving preset
                    // clears b_preset, which preset handling sets again on the next preset start
                    // tag.
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                       
                        #region Todos

                        if (reader.Name.ToLower() == "models")
                        {
                            b_models = false;
                        }


                        if (reader.Name.ToLower() == "preset")
                        {
                            b_preset = false;
                        }



                        #endregion
                    };
                };
                // Reached after the whole file is read, or after a preset with no current model
                // ends the loop. An exception skips this call and goes straight to the catch.
                reader.Close();
                

            }
            catch (Exception err)
            {
                // Models and presets written before the failing node stay in modelos; nothing is
                // rolled back.
                error = err.Message;
                return false;
            }
          
            return true;
            
        }

        
        
        /// <summary>
        /// Writes every placed cabinet, its edit buffer, its stored memories and the named groups
        /// to the file in proyecto. The XML goes to "proyecto-tmp" first and is then swapped in.
        /// Returns false if building the XML or copying it into place throws. The message goes to
        /// error, and the modified flags are left set.
        /// </summary>
        public bool Save()
        {

            try
            {
                // A project path whose lower-cased text contains "programfiles" is replaced with
                // blank.dspstudio in the user's Personal (Documents) folder. proyecto itself is
                // changed, so the file swap below and later saves use the new path. Only the text
                // without a space matches.
                if (proyecto.ToLower().Contains("programfiles"))
                {
                    proyecto =Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/blank.dspstudio";
                }

                string archivo = proyecto;

                string archivo2 = archivo + "-tmp";

                // The writer is created inside the try, so a temporary file that cannot be opened
                // makes Save return false and leaves the project file untouched.
                XmlTextWriter xml = new XmlTextWriter(archivo2, System.Text.Encoding.ASCII);

                xml.Formatting = System.Xml.Formatting.Indented;
                xml.WriteStartDocument();

                

                // cabinets is the root element. Each placed cabinet, and then each named group, is
                // written as a child of it.
                xml.WriteStartElement("cabinets");

                for (int x = 0; x < MAX_CAJAS; x++)
                {
                    // Slots with Pos -1 are empty and are not written.
                    if (cajas[x].Pos != -1)
                    {
                        xml.WriteStartElement("cabinet");
                        xml.WriteAttributeString("name", cajas[x].Name);
                        xml.WriteAttributeString("model", cajas[x].Model);
                        xml.WriteAttributeString("x", cajas[x].X.ToString());
                        xml.WriteAttributeString("y", cajas[x].Y.ToString());


                        // Bit 0x20 of MemoriaSelect is cleared before saving. For example, 0x25
                        // (37) is written as 5, and 0x05 stays 5.
                        xml.WriteAttributeString("select", (cajas[x].MemoriaSelect & 0xDF).ToString());
                       

                        xml.WriteAttributeString("group", Convert.ToString(cajas[x].Group));

                        xml.WriteAttributeString("tab", cajas[x].Tab);

                        xml.WriteAttributeString("type", Convert.ToString(cajas[x].Tipo));
                        xml.WriteAttributeString("driver", cajas[x].Driver);
                        
                        xml.WriteAttributeString("alias", cajas[x].Alias);

                        xml.WriteAttributeString("idlink", cajas[x].Link.ToString());
                        xml.WriteAttributeString("hid", cajas[x].Hardware_ID);
                        xml.WriteAttributeString("dante", Convert.ToString(cajas[x].Dante));

                        // Inside memories the edit buffer comes first, followed by the stored
                        // memories.
                        xml.WriteStartElement("memories");

                        // The memory range is [minm, maxm): 1 to 31 for most drivers, and 0 to 30
                        // for NET2. Either way, 31 memory elements are written per cabinet.
                        int minm = 1;
                        int maxm = MAX_MEMORIAS;
                        if (cajas[x].Driver == "NET2")
                        {
                            minm = 0;
                            maxm = MAX_MEMORIAS - 1;
                        }

                        // The edit element holds the cabinet's working settings. Name is a single
                        // space, and Pos is the currently selected memory number.
                        xml.WriteStartElement("edit");
                        xml.WriteAttributeString("Name", " ");
                        xml.WriteAttributeString("Pos", Convert.ToString(cajas[x].MemoriaSeleccionada));
                        xml.WriteAttributeString("Preset", Convert.ToString(cajas[x].MemoriaEdit.Sets.Preset));
                        xml.WriteAttributeString("Polarity", Convert.ToString(cajas[x].MemoriaEdit.Sets.Polarity));

                        //Para mantener retrocompatibilidad
                        xml.WriteAttributeString("Delay", Convert.ToString(cajas[x].MemoriaEdit.Sets.Delay_ms));

                        // Delaymts stores Delay_mts alongside the two millisecond attributes.
                        xml.WriteAttributeString("Delayms", Convert.ToString(cajas[x].MemoriaEdit.Sets.Delay_ms));
                        xml.WriteAttributeString("Delaymts", Convert.ToString(cajas[x].MemoriaEdit.Sets.Delay_mts));

                        xml.WriteAttributeString("GainLow", Convert.ToString(cajas[x].MemoriaEdit.Sets.GainLow));
                        xml.WriteAttributeString("GainHigh", Convert.ToString(cajas[x].MemoriaEdit.Sets.GainHigh));
                        xml.WriteAttributeString("GainMuteLow", Convert.ToString(cajas[x].MemoriaEdit.Sets.GainMuteLow));
                        xml.WriteAttributeString("GainMuteHigh", Convert.ToString(cajas[x].MemoriaEdit.Sets.GainMuteHigh));
                        xml.WriteAttributeString("LimiterLow", Convert.ToString(cajas[x].MemoriaEdit.Sets.LimiterLow));
                        xml.WriteAttributeString("LimiterHigh", Convert.ToString(cajas[x].MemoriaEdit.Sets.LimiterHigh));

                        // Only driver "NET" writes the five-band Sets array; NET2 and any other
                        // driver string write the six SetsV2 bands. Channel is the 1-based band
                        // number.
                        if (cajas[x].Driver == "NET")
                        {
                            for (int z = 0; z < SetsEQ.MAX_SETS_EQ; z++)
                            {
                                xml.WriteStartElement("EQ");
                                xml.WriteAttributeString("Channel", (z + 1).ToString());
                                xml.WriteAttributeString("Filter", Convert.ToString(cajas[x].MemoriaEdit.Sets.Sets[z].Filter));
                                xml.WriteAttributeString("Fq", Convert.ToString(cajas[x].MemoriaEdit.Sets.Sets[z].Fq));
                                xml.WriteAttributeString("Gain", Convert.ToString(cajas[x].MemoriaEdit.Sets.Sets[z].Gain));
                                xml.WriteAttributeString("Q", Convert.ToString(cajas[x].MemoriaEdit.Sets.Sets[z].Q));
                                xml.WriteAttributeString("Order", Convert.ToString(cajas[x].MemoriaEdit.Sets.Sets[z].Order));
                                xml.WriteAttributeString("Bypass", Convert.ToString(cajas[x].MemoriaEdit.Sets.Sets[z].Bypass));
                                xml.WriteEndElement();
                            }
                        }
                        else
                        {
                            for (int z = 0; z < SetsEQ.MAX_SETS_EQV2; z++)
                            {
                                xml.WriteStartElement("EQ");
                                xml.WriteAttributeString("Channel", (z + 1).ToString());
                                xml.WriteAttributeString("Filter", Convert.ToString(cajas[x].MemoriaEdit.Sets.SetsV2[z].Filter));
                                xml.WriteAttributeString("Fq", Convert.ToString(cajas[x].MemoriaEdit.Sets.SetsV2[z].Fq));
                                xml.WriteAttributeString("Gain", Convert.ToString(cajas[x].MemoriaEdit.Sets.SetsV2[z].Gain));
                                xml.WriteAttributeString("Q", Convert.ToString(cajas[x].MemoriaEdit.Sets.SetsV2[z].Q));
                                xml.WriteAttributeString("Order", Convert.ToString(cajas[x].MemoriaEdit.Sets.SetsV2[z].Order));
                                xml.WriteAttributeString("Bypass", Convert.ToString(cajas[x].MemoriaEdit.Sets.SetsV2[z].Bypass));
                                xml.WriteEndElement();
                            }
                        }

                        xml.WriteEndElement();

                        // n & 0x1F keeps the index within 0 to 31. With the ranges above, it
                        // leaves n unchanged, e.g. n = 31 stays 31.
                        for (int n = minm; n < maxm; n++)
                        {
                            
                            xml.WriteStartElement("memory");
                            xml.WriteAttributeString("Name", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.Name));
                            // Pos comes from the memory's own Pos field, masked to 0 to 31, not
                            // from the loop counter.
                            xml.WriteAttributeString("Pos", Convert.ToString(cajas[x].Memorias[n & 0x1F].Pos & 0x1F));
                            xml.WriteAttributeString("Preset", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.Preset));
                            xml.WriteAttributeString("Polarity", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.Polarity));
                            // Stored memories write Sets.Delay under Delay, while the edit element
                            // writes Delay_ms there.
                            xml.WriteAttributeString("Delay", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.Delay));
                            xml.WriteAttributeString("GainLow", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.GainLow));
                            xml.WriteAttributeString("GainHigh", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.GainHigh));
                            xml.WriteAttributeString("GainMuteLow", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.GainMuteLow));
                            xml.WriteAttributeString("GainMuteHigh", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.GainMuteHigh));
                            xml.WriteAttributeString("LimiterLow", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.LimiterLow));
                            xml.WriteAttributeString("LimiterHigh", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.LimiterHigh));
                            
                            
                            
                            
                            // The band layout uses the same driver test as the edit element, so
                            // the edit buffer and the memories of one cabinet always have the same
                            // number of EQ elements.
                            if (cajas[x].Driver=="NET")
                            {
                                for (int z = 0; z < SetsEQ.MAX_SETS_EQ; z++)
                                {
                                    xml.WriteStartElement("EQ");
                                    xml.WriteAttributeString("Channel", (z + 1).ToString());
                                    xml.WriteAttributeString("Filter", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.Sets[z].Filter));
                                    xml.WriteAttributeString("Fq", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.Sets[z].Fq));
                                    xml.WriteAttributeString("Gain", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.Sets[z].Gain));
                                    xml.WriteAttributeString("Q", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.Sets[z].Q));
                                    xml.WriteAttributeString("Order", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.Sets[z].Order));
                                    xml.WriteAttributeString("Bypass", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.Sets[z].Bypass));
                                    xml.WriteEndElement();
                                }
                            }
                            else
                            {
                                for (int z = 0; z < SetsEQ.MAX_SETS_EQV2; z++)
                                {
                                    xml.WriteStartElement("EQ");
                                    xml.WriteAttributeString("Channel", (z+1).ToString());
                                    xml.WriteAttributeString("Filter", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.SetsV2[z].Filter));
                                    xml.WriteAttributeString("Fq", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.SetsV2[z].Fq));
                                    xml.WriteAttributeString("Gain", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.SetsV2[z].Gain));
                                    xml.WriteAttributeString("Q", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.SetsV2[z].Q));
                                    xml.WriteAttributeString("Order", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.SetsV2[z].Order));
                                    xml.WriteAttributeString("Bypass", Convert.ToString(cajas[x].Memorias[n & 0x1F].Sets.SetsV2[z].Bypass));
                                    xml.WriteEndElement();
                                }
                            }

                            xml.WriteEndElement();

                            /*************VOLVER A COPIAR EN DISCO************/
                            cajas[x].MemoriasDisk[n & 0x01F].Sets = (SetsEQ)cajas[x].Memorias[n & 0x01F].Sets.Clone();
                            // Memorias_Sincronizar is called with this cabinet's index as both
                            // arguments, once per written memory, so 31 times per cabinet.
                            Memorias_Sincronizar(x, x);
                                    
                        };
                        // Closes memories; the next call closes this cabinet.
                        xml.WriteEndElement();

                       
                        xml.WriteEndElement();
                    };
                };

                // Each group with a non-empty Name becomes its own element named groups, holding
                // Name and Gain. Groups with an empty Name are skipped.
                for (int x = 0; x < MAX_GROUPS; x++)
                {
                    if (groups[x].Name != "")
                    {
                        xml.WriteStartElement("groups");

                        xml.WriteAttributeString("Name", groups[x].Name);
                        xml.WriteAttributeString("Gain", Convert.ToString(groups[x].Gain));

                        xml.WriteEndElement();
                    }
                }

              
                // Closes the cabinets root. Close then flushes and releases the temporary file so
                // that it can be copied.
                xml.WriteEndElement();
                
                xml.Close();
            }
            catch (Exception err)            {

                // A failure while building the XML leaves the project file unchanged and the
                // modified flags set. The partial -tmp file may remain.
                error = err.Message;
                return false;
            }

            try
            {
                // The delete steps of the swap swallow their own errors. If the copy fails, the
                // project file may already be deleted while the data is only in "-tmp", and the
                // method returns false.
                File.Delete( proyecto);
            }
            catch     {
            }

            try
            {
                // File.Copy without the overwrite argument throws if the target exists, so this
                // step relies on the delete above. If that delete failed silently, the copy fails
                // here and Save returns false.
                File.Copy(proyecto+"-tmp", proyecto);
            }
            catch (Exception err)
            {
                error = err.Message;
                return false;
            }
            
            try
            {
                // Leftover -tmp files are tolerated: a failed delete is ignored and Save still
                // succeeds.
                File.Delete(proyecto +  "-tmp");

            }
            catch     {
            }

            // Every slot's Modificado is cleared, placed or not, and only after the new file is in
            // place.
            for (int x1 = 0; x1 < cajas.Length; x1++)
            {
                cajas[x1].Modificado = false;
            }

            config.modificado = false;
            
            // Check_Correcto runs only after a successful save.
            Check_Correcto();
            
            return true;
        }


        /// <summary>
        /// Only SCAN is acted on: it zeroes both scan counters, turns on both scan modes and
        /// returns true. Any other command changes nothing and returns false.
        /// </summary>
        public  bool Command(Command_DSP _cmd)
        {
            switch (_cmd)
            {
                case Cajas.Command_DSP.SCAN:

                    ultimscan485 = 0;
                    modoscan485 = true;
                    ultimscanNET = 0;
                    modoscanNET = true;
                        break;
          
                default:
                    return false;
            }

            return true;


        }


        #region FILTROS

        /// <summary>
        /// One EQ band of the five-band Sets layout. Values are held in private v_ fields and
        /// reached through properties that clamp input; while Bypass is true, the properties ignore
        /// writes and report fixed values. The stored values survive bypass, so clearing Bypass
        /// brings back the earlier settings.
        /// </summary>
        public class SetEQ
        {
            public int ID;

            private int v_Filter;
            private int v_Order;
            private bool v_Bypass;
            private double v_Gain;
            private double v_Fq;
            private double v_Q;

            /// <summary>
            /// c_G, c_F, c_QL and c_QR are public fields with no link to the properties; in this
            /// class, only Clone uses them, by copying them.
            /// </summary>
            public double c_G;
            public double c_F;
            public double c_QL;
            public double c_QR;
            /// <summary>
            /// Six-element array allocated by the constructor. SetsEQ replaces it with the result
            /// of Equalizer.Calcula_Abs for the band.
            /// </summary>
            public double[] AB_Array;
            
            /// <summary>
            /// Copies the private fields directly instead of going through the properties, so
            /// neither clamping nor the bypass lock can change any value. AB_Array is copied
            /// element by element into the new object's own array, so the clone does not share it.
            /// </summary>
            public object Clone()
            {
                SetEQ Temp = new SetEQ(ID);
                Temp.ID = this.ID;

                Temp.c_G = c_G;
                Temp.c_F = c_F;
                Temp.c_QL = c_QL;
                Temp.c_QR = c_QR;

                for(int x = 0; x< this.AB_Array.Length; x++)
                {
                    Temp.AB_Array[x] = this.AB_Array[x];
                }

                Temp.v_Bypass = this.v_Bypass;
                Temp.v_Filter = this.v_Filter;
                Temp.v_Fq = this.v_Fq;
                Temp.v_Gain = this.v_Gain;
                Temp.v_Order = this.v_Order;
                Temp.v_Q = this.v_Q;
                
                return Temp;
            }

            /// <summary>
            /// Builds a band with filter 0, gain 0, Q 0.7 and order 1. Filter is assigned while
            /// v_Bypass still has its default of false, so the setter accepts it. The default
            /// frequency is keyed by _id from 0: 0 gives 125, 4 gives 10000, and any other value
            /// gives 250 + _id * 100, e.g. _id 5 gives 750.
            /// </summary>
            public SetEQ(int _id)
            {
                this.Filter = 0;

                switch (_id)
                {
                    case 0: this.Fq = 125; break;
                    case 1: this.Fq = 1000; break;
                    case 2: this.Fq = 4000; break;
                    case 3: this.Fq = 6300; break;
                    case 4: this.Fq = 10000; break;
                    default: this.Fq = 250 + (_id * 100); break;
                }

                this.Gain = 00;
                if (this.Filter == 0)
                {
                    this.Q = 0.7;

                }
                else
                {
                    this.Q = 0.5;
                }
                this.Order = 1;
                this.Bypass = false;


                // ID is assigned after the properties. The Fq and Q setters do not read ID, so
                // this order does not change the result.
                this.ID = _id;
                this.AB_Array = new double[6];

            }
            /// <summary>
            /// While bypassed, reads return 0 unless the stored filter is 6, which is returned as
            /// is, and writes are dropped. Example: v_Filter 3 with Bypass true reads as 0; once
            /// Bypass is set to false, it reads 3 again.
            /// </summary>
            public int Filter
            {
                get
                {
                    if (Bypass == true)
                    {
                        if (v_Filter == 6)
                            return v_Filter;
                        else
                            return 0;
                    }
                    else return this.v_Filter;

                }
                set
                {
                    if (Bypass == false)
                    {
                        v_Filter = value;
                    }
                }
            }
            /// <summary>
            /// Order reads are not affected by bypass, but writes are dropped while Bypass is true.
            /// </summary>
            public int Order
            {
                get { return v_Order; }
                set
                {
                    if (Bypass == false)
                    {
                        v_Order = value;
                    }
                }

            }
            /// <summary>
            /// Setting Bypass only flips the flag and changes no stored value. That is what lets
            /// the other properties restore their settings afterwards.
            /// </summary>
            public Boolean Bypass
            {
                get { return this.v_Bypass; }
                set
                {
                    this.v_Bypass = value;
                }

            }
            /// <summary>
            /// While bypassed, reads return a fixed frequency keyed by ID from 1: ID 1 gives 125, 2
            /// gives 1000, 3 gives 4000, 4 gives 6300, 5 gives 10000, and any other ID gives 125.
            /// This table is indexed one higher than the constructor's.
            /// </summary>
            public double Fq
            {
                get
                {
                    if (Bypass == true)
                    {

                        switch (ID)
                        {
                            case 1:
                                return 125;
                            case 2:
                                return 1000;
                            case 3:
                                return 4000;
                            case 4:
                                return 6300;
                            case 5:
                                return 10000;
                            default:
                                return 125;
                        }

                    }
                    else return v_Fq;
                }
                set
                {
                    // Input is clamped to 20..20000 before the bypass test, e.g. 25000 stores
                    // 20000. While bypassed, the clamped value is discarded.
                    if (value < 20) value = 20;
                    if (value > 20000) value = 20000;
                    if (Bypass == false)
                    {
                        this.v_Fq = value;

                    }
                }
            }
            /// <summary>
            /// Reads 0 while bypassed. Writes are clamped to -12..12, e.g. 15 becomes 12, and are
            /// dropped while bypassed.
            /// </summary>
            public double Gain
            {
                get
                {
                    if (Bypass == true)
                        return 0;
                    else
                        return v_Gain;

                }
                set
                {

                    if (value < -12) value = -12;
                    if (value > 12) value = 12;
                    if (Bypass == false)
                    {

                        this.v_Gain = value;

                    }

                }
            }
            public double Q
            {
                get
                {
                    // While bypassed, filters 0 and 6 keep reporting their stored Q, and every
                    // other filter type reports 0.5.
                    if (Bypass == true)
                    {
                        if ((v_Filter == 0) || (v_Filter == 6))
                        {
                            return v_Q;
                        }

                        if (v_Filter == 0)
                        {
                            return 0.7;
                        }

                        return 0.5;
                    }
                        
                    else return v_Q;

                }
                set
                {
                    // Writes are clamped to 0.5..20, e.g. 0.3 becomes 0.5, and are dropped while
                    // bypassed.
                    if (value < 0.5) value = 0.5;
                    if (value > 20) value = 20;

                    if (Bypass == false)
                    {
                        this.v_Q = value;
                    }


                }
            }
        }
	
        public partial class SetsEQ
        {
            /// <summary>
            /// SetsEQ holds one memory's settings in both band layouts: Sets, the five SetEQ bands
            /// written for driver NET, and SetsV2, the six SetEQV2 bands written for other drivers.
            /// </summary>
            public const int MAX_SETS_EQ = 5;
            public const int MAX_SETS_EQV2 = 6;
          
            /// <summary>
            /// Delay_Old and Delay_ms_Old start at -1 in the constructor and in every clone.
            /// Preset_Old is not set in this class, so it starts at 0.
            /// </summary>
            public int Delay_Old;
            public float Delay_ms_Old;
            public int Preset_Old;
            
            private String v_Name;
            
            private int v_Preset;
            private int v_Polarity;
            private float v_Delay;
            private float v_Delay_ms;
            private float v_Delay_mts;

            private double v_GainLow;
            private double v_GainHigh;
            private double v_LimiterLow;
            private double v_LimiterHigh;

            /// <summary>
            /// v_Gain is public while the other backing fields are private, so code can read and
            /// write it without going through the Gain property.
            /// </summary>
            public double v_Gain;

            private int v_GainMuteLow;
            private int v_GainMuteHigh;


            /// <summary>
            /// Both arrays are filled by the constructor. ResetFilters replaces every SetsV2
            /// element with a new band.
            /// </summary>
            public SetEQ[] Sets;
            public SetEQV2[] SetsV2;


            /// <summary>
            /// Rebuilds all six SetsV2 bands with gain 0, order 1, filter 0 and Q 0.7 at 125, 250,
            /// 1000, 4000, 6300 and 10000, and recomputes each band's AB_Array through
            /// Equalizer.Calcula_Abs with 48000. The band objects are replaced rather than edited,
            /// so any reference held to an old band keeps its old values.
            /// </summary>
            public void ResetFilters()
            {
                for (int x = 0; x < MAX_SETS_EQV2; x++)
                {
                    // The SetsV2 array must already exist; the constructor allocates it just
                    // before calling this method.
                    SetsV2[x] = new SetEQV2(x + 1);
                    SetsV2[x].ID = x + 1;
                    SetsV2[x].Gain = 00;
                    switch (x)
                    {
                        case 0: SetsV2[x].Fq = 125; break;
                        case 1: SetsV2[x].Fq = 250; break;
                        case 2: SetsV2[x].Fq = 1000; break;
                        case 3: SetsV2[x].Fq = 4000; break;
                        case 4: SetsV2[x].Fq = 6300; break;
                        case 5: SetsV2[x].Fq = 10000; break;
                        default: SetsV2[x].Fq = 250 + (x * 100); break;
                    }
                    SetsV2[x].Order = 1;
                    SetsV2[x].Filter = 0;
                    if (SetsV2[x].Filter == 0)
                    {
                        SetsV2[x].Q = 0.7;

                    }
                    else
                    {
                        SetsV2[x].Q = 0.7;
                    }
                    // Coefficients come from the band's current property values, read back after
                    // the setters above have applied their clamps.
                    SetsV2[x].AB_Array = Equalizer.Calcula_Abs((Equalizer.Filtro)SetsV2[x].Filter, SetsV2[x].Gain, SetsV2[x].Fq, SetsV2[x].Q, SetsV2[x].Order, 48000);
                }
            }

            /// <summary>
            /// Sets Gain, GainLow, GainHigh, both limiters, Polarity and Delay to zero through
            /// their properties. EQ bands, Name, Preset and the mute gains are not assigned here.
            /// Polarity ends at 0, while a new object starts at 1.
            /// </summary>
            public void ResetVals()
            {
                Gain = 0;
                GainLow = 0;
                GainHigh = 0;
                LimiterLow = 0;
                LimiterHigh = 0;
                Polarity = 0;
                Delay = 0;
            }

            /// <summary>
            /// New settings start named "free", with Preset 1, Polarity 1 and zero gains, limiters
            /// and delay. The five Sets bands get frequencies 125, 1000, 4000, 6300 and 10000, and
            /// their coefficients use 96000 as the last argument to Equalizer.Calcula_Abs, where
            /// ResetFilters passes 48000.
            /// </summary>
            public SetsEQ()
            {
                this.Name = "free";

                this.Gain = 00;
                this.GainLow = 00;
                this.GainHigh = 00;
                this.LimiterLow = 00;
                this.LimiterHigh = 00;
                this.Polarity = 01;
                this.Delay = 0;
                this.Delay_ms_Old = -1;
                
                this.Delay_Old = -1;

                this.Preset = 1;

                Sets = new SetEQ[MAX_SETS_EQ];

                for (int x = 0; x < MAX_SETS_EQ; x++)
                {
                    // Bands are built with ID x + 1, so the SetEQ constructor first picks a
                    // frequency from its own table (ID 5 gives 750). The switch below then
                    // overwrites it with the value for x.
                    Sets[x] = new SetEQ(x + 1);
                    Sets[x].ID = x + 1;
                    Sets[x].Gain = 00;
                    switch (x)
                    {
                        case 0: Sets[x].Fq = 125; break;
                        case 1: Sets[x].Fq = 1000; break;
                        case 2: Sets[x].Fq = 4000; break;
                        case 3: Sets[x].Fq = 6300; break;
                        case 4: Sets[x].Fq = 10000; break;
                        default: Sets[x].Fq = 250 + (x * 100); break;
                    }
                    Sets[x].Order = 1;
                    Sets[x].Filter = 0;
                    if (Sets[x].Filter == 0)
                    {
                        Sets[x].Q = 0.7;

                    }
                    else
                    {
                        Sets[x].Q = 0.5;
                    }
                    Sets[x].AB_Array = Equalizer.Calcula_Abs((Equalizer.Filtro)Sets[x].Filter, Sets[x].Gain, Sets[x].Fq, Sets[x].Q, Sets[x].Order, 96000);
                }

                // SetsV2 is allocated empty here and filled by ResetFilters, which needs the array
                // to exist.
                this.SetsV2 = new SetEQV2[MAX_SETS_EQV2];

                ResetFilters();
            }

            /// <summary>
            /// Builds a deep copy. A new SetsEQ is constructed, which runs the full default setup
            /// including the coefficient calculations, and its values are then overwritten from
            /// this object. Each band is copied through its own Clone, so changes to the copy's
            /// bands never reach the original.
            /// </summary>
            public object Clone()
            {
                SetsEQ Temp = new SetsEQ();

                Temp.Gain = this.Gain;
                // Delay_ms and Delay_mts are assigned after Delay, here and again further down, so
                // the clone ends with the source's own values for both, whatever the Delay setter
                // does.
                Temp.Delay = this.Delay;
                Temp.Delay_ms = this.Delay_ms;
                Temp.Delay_mts = this.Delay_mts;      

                // The _Old fields are reset to -1 rather than copied.
                Temp.Delay_Old = -1;
                Temp.Delay_ms_Old = -1;
                Temp.GainHigh = this.GainHigh;
                // GainLowV2 writes the same field as GainLow but clamps it to −24 to 0 dB, so
                // GainLow is copied after it and the clone keeps the real value.
                Temp.GainLowV2 = this.GainLowV2;
                Temp.GainLow = this.GainLow;
                Temp.GainMuteHigh = this.GainMuteHigh;
                Temp.GainMuteLow = this.GainMuteLow;
                Temp.LimiterHigh = this.LimiterHigh;
                Temp.LimiterLow = this.LimiterLow;
                Temp.LimiterLowV2 = this.LimiterLowV2;
                Temp.Preset = this.Preset;
                Temp.Delay_ms = this.Delay_ms;
                Temp.Delay_mts = this.Delay_mts;
                // Name is copied too, so a clone does not keep the constructor's "free".
                Temp.Name = this.Name;
                Temp.Polarity = this.Polarity;
                // Fresh arrays replace those made by the constructor before the bands are cloned
                // into them.
                Temp.Sets = new SetEQ[MAX_SETS_EQ];
                for (int x = 0; x < MAX_SETS_EQ; x++)
                {
                    Temp.Sets[x] = (SetEQ)this.Sets[x].Clone();
                }

                Temp.SetsV2 = new SetEQV2[MAX_SETS_EQV2];
                for (int x = 0; x < MAX_SETS_EQV2; x++)
                {
                    Temp.SetsV2[x] = (SetEQV2)this.SetsV2[x].Clone();
                }

                return Temp;
            }



            /// <summary>
            /// GainLow stores any value without clamping. GainLowV2 reads and writes the same
            /// v_GainLow.
            /// </summary>
            public double GainLow
            {
                get
                {
                    return v_GainLow;
                }
                set
                {
                    v_GainLow = value;
                }
            }
            /// <summary>
            /// Uses the same field as GainLow, but writes are clamped to -24..0: 5 is stored as 0,
            /// and -30 as -24.
            /// </summary>
            public double GainLowV2
            {
                get
                {
                    return v_GainLow;
                }
                set
                {
                    if (value < -24) value = -24;
                    if (value > 0) value = 0;
                    v_GainLow = value;
                }
            }
            /// <summary>
            /// GainHigh stores any value without clamping.
            /// </summary>
            public double GainHigh
            {
                get
                {
                    return v_GainHigh;
                }
                set
                {
                    v_GainHigh = value;
                }

            }
        
        }

        #endregion
    }
}
