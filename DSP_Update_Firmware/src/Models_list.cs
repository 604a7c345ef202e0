/*
 * Holds one firmware record: descriptive strings, the image bytes in Datos and the hash strings.
 * The constructor sets placeholder text, Datos to null and Valid to false.
 */
using System;


namespace DSP_Update_Firmware
{
    public class Models_List
    {
        //Segons BBDD
        public string Model;
        public string Version;
        public string Info;
        public string Hash;
        public string HashPC;
        public string HashPIC;
        public string Fichero;
        public string Created;
        /// <summary>
        /// The update controllers read this by index, block × 16384 + chunk offset, and send
        /// HashPIC with FUV and FUA.
        /// </summary>
        public byte[] Datos;
        public Boolean Valid;
        public Int64 IDU;
        public string VersionsSi;
        public string VersionsNo;
        public string Descripcio;
        public string Codi;

        public Models_List()
        {
            Model = "?";
            Version = "?";
            Created = "";
            Fichero = "";
            Info = "";
            Datos = null;
            Hash = "0";
            HashPC = "0";
            HashPIC = "0";
            IDU = 0;
            Valid = false;
        }
    }
}
