// Stand-in for the Unity build of ZXing's BarcodeReader: Decode reads Color32 pixels and hands the
// work to the ZXing.Net package.
using UnityEngine;

namespace ZXing
{
    public class BarcodeReader
    {
        public bool AutoRotate { get; set; }
        public bool TryHarder { get; set; }

        public Result Decode(Color32[] rawColor32, int width, int height)
        {
            byte[] rgba = new byte[rawColor32.Length * 4];
            for (int i = 0; i < rawColor32.Length; i++)
            {
                rgba[i * 4] = rawColor32[i].r;
                rgba[i * 4 + 1] = rawColor32[i].g;
                rgba[i * 4 + 2] = rawColor32[i].b;
                rgba[i * 4 + 3] = rawColor32[i].a;
            }
            BarcodeReaderGeneric reader = new BarcodeReaderGeneric { AutoRotate = AutoRotate };
            reader.Options.TryHarder = TryHarder;
            return reader.Decode(new RGBLuminanceSource(rgba, width, height, RGBLuminanceSource.BitmapFormat.RGBA32));
        }
    }
}
