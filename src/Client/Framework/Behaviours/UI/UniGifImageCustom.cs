/*
 * Decodes a whole GIF file into one Unity texture per frame, flipping the rows, and keeps each
 * frame's delay. Update then cycles those textures on a RawImage. Load runs to the end before it
 * returns, and it resets the playback state first, so a second Load replaces the first clip.
 * Update does nothing while no frame has been decoded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Client.Framework.Core;
using Sdcb.SimdCodecs.Abstractions;
using Sdcb.SimdCodecs.Gif;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Framework.Behaviours.UI
{
    /// <summary>
    /// Plays a GIF file on a RawImage.
    /// </summary>
    public class UniGifImageCustom : SystemBehaviour
    {
        [SerializeField]
        RawImage rawImage;

        List<Texture2D> frames = new List<Texture2D>();
        List<float> delays = new List<float>();
        int frameIndex;
        float elapsed;

        /// <summary>
        /// Decodes every frame of the file, reporting 0 to 1, then calls onComplete.
        /// </summary>
        public void Load(string path, Action<float> onProgress, Action onComplete)
        {
            frames.Clear();
            delays.Clear();
            frameIndex = 0;
            elapsed = 0;

            var data = File.ReadAllBytes(path);
            var info = GifDecoder.ReadInfo(data);
            // ReadInfo has already refused a file that is not a GIF.
            IImageFrameReader reader;
            GifImageDecoder.TryOpenFrames(data, out reader);
            using (reader)
            {
                // The reader writes each frame into this one RGBA32 buffer, four bytes a pixel.
                // Its contents are copied into a new Color32 array in each pass, because the next
                // frame overwrites the same buffer.
                var canvas = new byte[info.Width * info.Height * 4];
                foreach (var timing in reader.EnumerateFramesInto(canvas, 0, PixelFormat.Rgba32))
                {
                    // GIF rows run top-down, Unity's bottom-up.
                    var pixels = new Color32[info.Width * info.Height];
                    for (int i = 0; i < pixels.Length; i++)
                    {
                        // For width 4 and height 3, Unity pixel 0 (bottom-left) reads byte ((2 -
                        // 0) * 4 + 0) * 4 = 32, the first pixel of the GIF's last row.
                        int at = ((info.Height - 1 - i / info.Width) * info.Width + i % info.Width) * 4;
                        pixels[i] = new Color32(canvas[at], canvas[at + 1], canvas[at + 2], canvas[at + 3]);
                    }
                    var texture = new Texture2D(info.Width, info.Height);
                    texture.SetPixels32(pixels);
                    texture.Apply();
                    frames.Add(texture);
                    // A frame without a duration gets a delay of 0, so Update moves past it on the
                    // next call.
                    delays.Add((float)(timing.Duration?.TotalSeconds ?? 0));
                    // With a zero-based index, a three-frame file reports 1/3, 2/3 and then 1.
                    onProgress((timing.Index + 1f) / reader.FrameCount);
                }
            }
            onComplete();
        }

        void Update()
        {
            if (frames.Count == 0)
            {
                return;
            }
            rawImage.texture = frames[frameIndex];
            elapsed += Time.deltaTime;
            // Elapsed is reset to 0 instead of being reduced by the delay, so time left over is
            // dropped. Each frame stays up for its delay rounded up to whole Update calls, and the
            // next frame is shown on the following call.
            if (elapsed >= delays[frameIndex])
            {
                elapsed = 0;
                frameIndex = (frameIndex + 1) % frames.Count;
            }
        }
    }
}
