// Stand-in for the game's cross-promotion server: serves an "in-house" setting with blank media from this
// host, answers addInstalled and addInteraction, and keeps the reports it got (listed at /reports).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace Server
{
    public class CrossPromotion
    {
        public static readonly byte[] BlankPng = MakePng();
        // A few bytes standing for a video file (an mp4 "ftyp" box).
        public static readonly byte[] BlankVideo = new byte[] { 0, 0, 0, 16 }.Concat(Encoding.ASCII.GetBytes("ftypisom")).Concat(new byte[] { 0, 0, 2, 0 }).ToArray();

        private readonly List<JsonObject> reports = new List<JsonObject>();

        // type (loop, loop3, loop5, loop10, ...) and the number of items may be chosen in the query.
        public JsonNode Setting(string baseUrl, string type, string items)
        {
            int count = string.IsNullOrEmpty(items) ? 2 : int.Parse(items);
            JsonArray crossItems = new JsonArray();
            for (int i = 1; i <= count; i++)
            {
                crossItems.Add(new JsonObject
                {
                    ["bundle_id"] = "com.example.game" + i,
                    ["app_name"] = "Game " + i,
                    ["app_link"] = "https://store.example/apps/com.example.game" + i,
                    ["image_link"] = baseUrl + "cross/image/game" + i + ".png",
                    ["video_link"] = baseUrl + "cross/video/game" + i + ".mp4"
                });
            }
            return new JsonObject
            {
                ["cross_type"] = "in-house",
                ["cross_items"] = crossItems,
                ["type"] = string.IsNullOrEmpty(type) ? "loop" : type,
                ["screen_ratio"] = 0.5625,
                ["loop_video"] = true,
                ["time_wait_video"] = 5,
                ["loading_type"] = 0,
                ["time_wait_ads"] = 10,
                ["server_link"] = baseUrl + "cross/"
            };
        }

        // Body {"adsID","bundleID","OS"}; answers the bundle ids installed under that adsID.
        public JsonNode AddInstalled(string body)
        {
            JsonNode data = Keep("addInstalled", body);
            lock (reports)
            {
                string adsID = data == null ? null : (string)data["adsID"];
                JsonArray installed = new JsonArray();
                foreach (JsonObject report in reports.Where(r => (string)r["path"] == "addInstalled"))
                {
                    JsonNode old = report["body"];
                    if (old is JsonObject && (string)old["adsID"] == adsID && !installed.Any(b => (string)b == (string)old["bundleID"]))
                    {
                        installed.Add((string)old["bundleID"]);
                    }
                }
                return new JsonObject { ["resultCode"] = 200, ["dataReturn"] = installed };
            }
        }

        public JsonNode AddInteraction(string body)
        {
            Keep("addInteraction", body);
            return new JsonObject { ["resultCode"] = 200 };
        }

        // Every report received, in order: {"path","body","time"}.
        public JsonNode Reports()
        {
            lock (reports)
            {
                return new JsonArray(reports.Select(r => r.DeepClone()).ToArray());
            }
        }

        private JsonNode Keep(string path, string body)
        {
            JsonNode data;
            try
            {
                data = JsonNode.Parse(body);
            }
            catch (Exception)
            {
                data = JsonValue.Create(body);
            }
            lock (reports)
            {
                reports.Add(new JsonObject { ["path"] = path, ["body"] = data == null ? null : data.DeepClone(), ["time"] = DateTime.UtcNow });
            }
            return data;
        }

        // A 1x1 white PNG.
        private static byte[] MakePng()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            // width 1, height 1, 8-bit RGB, no interlace
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 2, 0, 0, 0 });
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                zlib.Write(new byte[] { 0, 255, 255, 255 });    // filter byte, then one RGB pixel
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            WriteUInt(png, (uint)data.Length);
            png.Write(typeBytes);
            png.Write(data);
            WriteUInt(png, Crc(typeBytes.Concat(data).ToArray()));
        }

        private static void WriteUInt(Stream stream, uint value)
        {
            stream.Write(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }

        private static uint Crc(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return ~crc;
        }
    }
}
