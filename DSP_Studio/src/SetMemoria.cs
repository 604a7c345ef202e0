/*
 * Holds one stored preset: its equalizer bands, integer mute, gain, limiter, delay and polarity
 * settings, a base preset index, an id, a name and a preview image. listPS is a fixed list of
 * preset names shared by all instances.
 */
using System;

namespace DSP_Studio
{
    public class SetMemoria
    {
        public Cajas.SetEQV2[] EQ;
        public int Mute;
        public int Gain;
        public int Limiter;
        public int Delay;
        public int Polarity;
        public int BasePreset;
        public int Id;
        public string Nom;
        public System.Drawing.Image Preview;

        public static String[] listPS =
            {
           "HPF60 FLAT",
           "HPF60 NEARFIELD",
           "HPF60 LONGTHROW",
           "HPF80 FLAT",
           "HPF80 NEARFIELD",
           "HPF80 LONGTHROW",
          };

        public int NUM_EQ = 6;
        public SetMemoria()
        {
            // NUM_EQ's initializer runs before this body, so the array gets 7 entries, each built
            // with its own index.
            EQ = new Cajas.SetEQV2[NUM_EQ + 1];
            for (int i = 0; i < NUM_EQ + 1; i++)
            {
                EQ[i] = new Cajas.SetEQV2(i);
            }
            Mute = 0;
            Gain = 0;
            Limiter = 0;
            Delay = 0;
            Polarity = 0;
            BasePreset = 0;
        }
    }
}
