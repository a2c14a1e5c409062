// Stand-in for the Freedom7 server: the media the office's content points at, made on request since
// the real files can't be had. Images are identicons (a symmetric 5x5 pattern and colour drawn
// from a hash of a text, as avatar services make them) served as PNG; the office's recordings are
// silent WAV tracks of their length; fact sheets are one-page PDF documents of their text; the
// knowledge centre's videos are MP4 files with no tracks.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Freedom7Server
{
    public static class Media
    {
        public static void Map(WebApplication app)
        {
            // The identicon of a text, size pixels square (16 to 512, default 64).
            app.MapGet("/media/identicon/{text}.png", (string text, int? size) =>
            {
                var px = size ?? 64;
                if (px < 16 || px > 512)
                    Api.Fail(400, "The size must be from 16 to 512 pixels.");
                return Results.File(Identicon(text, px), "image/png");
            });
            // The videos of the knowledge-centre host (UrlConstants.PraSubmitVideoUrl, PraSubmitVideo).
            foreach (var path in new[] { "/VIP/{name}", "/dist/assets/videos/{name}" })
                app.MapGet(path, (string name) => Results.File(EmptyMp4(), "video/mp4", name, enableRangeProcessing: true));
        }

        /// <summary>
        /// An MP4 file of no length and no tracks: its file type box and a movie header.
        /// </summary>
        public static byte[] EmptyMp4()
        {
            static byte[] Box(string type, byte[] body)
            {
                var size = new byte[4];
                BigEndian(size, 0, 8 + body.Length);
                return size.Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
            }
            var mvhd = new byte[100];
            BigEndian(mvhd, 12, 1000);
            BigEndian(mvhd, 20, 0x00010000);
            mvhd[24] = 1;
            // The identity matrix, then the next track id.
            BigEndian(mvhd, 36, 0x00010000);
            BigEndian(mvhd, 52, 0x00010000);
            BigEndian(mvhd, 68, 0x40000000);
            BigEndian(mvhd, 96, 1);
            return Box("ftyp", Encoding.ASCII.GetBytes("isom\0\0\u0002\0isommp41")).Concat(Box("moov", Box("mvhd", mvhd))).ToArray();
        }

        /// <summary>
        /// The scheme and host the request came to, for the absolute links the app follows.
        /// </summary>
        public static string Host(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}";

        public static string IdenticonUrl(HttpContext ctx, string text) => $"{Host(ctx)}/media/identicon/{Uri.EscapeDataString(text)}.png";

        public static byte[] Identicon(string text, int size)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
            var fore = (R: (byte)(hash[0] / 2 + 40), G: (byte)(hash[1] / 2 + 40), B: (byte)(hash[2] / 2 + 40));
            var cell = Math.Max(1, size / 6);
            var margin = (size - cell * 5) / 2;
            return Png(size, size, (x, y) =>
            {
                int cx = (x - margin) / cell, cy = (y - margin) / cell;
                if (x < margin || y < margin || cx > 4 || cy > 4)
                    return (240, 240, 240);
                // Columns 3 and 4 mirror columns 1 and 0.
                var bit = cy * 3 + Math.Min(cx, 4 - cx);
                return (hash[3 + bit / 8] >> (bit % 8) & 1) == 1 ? fore : ((byte)240, (byte)240, (byte)240);
            });
        }

        public static byte[] Png(int width, int height, Func<int, int, (byte R, byte G, byte B)> pixel)
        {
            var raw = new MemoryStream();
            for (var y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (var x = 0; x < width; x++)
                {
                    var (r, g, b) = pixel(x, y);
                    raw.Write(new[] { r, g, b });
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                raw.WriteTo(z);
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var n = new byte[4];
            BigEndian(n, 0, data.Length);
            png.Write(n);
            png.Write(body);
            BigEndian(n, 0, (int)Crc32(body));
            png.Write(n);
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static uint Crc32(byte[] data)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var d in data)
            {
                crc ^= d;
                for (var k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        /// <summary>
        /// A silent track: 8 kHz, 8-bit mono PCM in a WAV file.
        /// </summary>
        public static byte[] SilentWav(TimeSpan length)
        {
            const int rate = 8000;
            var samples = (int)(Math.Max(0, length.TotalSeconds) * rate);
            var wav = new MemoryStream();
            var w = new BinaryWriter(wav);
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            w.Write(36 + samples);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(rate);
            w.Write(rate);
            w.Write((short)1);
            w.Write((short)8);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(samples);
            w.Write(Enumerable.Repeat((byte)128, samples).ToArray());
            w.Flush();
            return wav.ToArray();
        }

        /// <summary>
        /// A one-page PDF: the title, then the text wrapped at 90 characters (Helvetica, Latin-1).
        /// </summary>
        public static byte[] Pdf(string title, string text)
        {
            var lines = new List<string>();
            foreach (var paragraph in (text ?? "").Split('\n'))
            {
                var line = "";
                foreach (var word in paragraph.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (line.Length + word.Length + 1 > 90)
                    {
                        lines.Add(line);
                        line = "";
                    }
                    line = line.Length == 0 ? word : line + " " + word;
                }
                lines.Add(line);
            }
            static string Esc(string s) => s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var content = new StringBuilder($"BT /F1 18 Tf 72 720 Td ({Esc(title)}) Tj /F1 11 Tf 14 TL 0 -14 Td");
            foreach (var l in lines)
                content.Append($" T* ({Esc(l)}) Tj");
            content.Append(" ET");
            var latin1 = Encoding.Latin1;
            var stream = latin1.GetBytes(content.ToString());
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                $"<< /Length {stream.Length} >>\nstream\n{latin1.GetString(stream)}\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(latin1.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = latin1.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var o in offsets)
                pdf.Append($"{o:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return latin1.GetBytes(pdf.ToString());
        }
    }
}
