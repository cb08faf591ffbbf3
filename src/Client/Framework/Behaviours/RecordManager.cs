using System;
using System.Collections.Generic;
using System.IO;
using Client.Framework.Core;
using Sdcb.SimdCodecs.Gif;
using UnityEngine;

namespace Client.Framework.Behaviours
{
    /// <summary>
    /// Holds the clips recorded during play and writes them as GIFs.
    /// </summary>
    public class RecordManager : SystemBehaviour
    {
        /// <summary>
        /// Seconds between two recorded frames.
        /// </summary>
        const float FrameDelay = 0.1f;

        List<List<Texture2D>> clips = new List<List<Texture2D>>();

        /// <summary>
        /// How far the current Save has come, 0 to 1.
        /// </summary>
        [HideInInspector]
        public float progress;

        /// <summary>
        /// Takes a clip of captured frames.
        /// </summary>
        public void AddRecord(List<Texture2D> frames)
        {
            clips.Add(frames);
        }

        public int RecordCount()
        {
            return clips.Count;
        }

        public void GetThumbnailTexture(int index, Action<Texture2D> onLoaded)
        {
            onLoaded(clips[index][0]);
        }

        /// <summary>
        /// Writes the clip as persistentDataPath/RecordGif{index}.gif and hands on its path.
        /// </summary>
        public void Save(int index, Action<string> onSaved)
        {
            progress = 0;
            var clip = clips[index];
            int width = clip[0].width;
            int height = clip[0].height;
            var frames = new List<GifAnimationFrame>();
            foreach (var texture in clip)
            {
                // Unity's rows run bottom-up, GIF's top-down.
                var pixels = texture.GetPixels32();
                var rgba = new byte[pixels.Length * 4];
                for (int i = 0; i < pixels.Length; i++)
                {
                    var pixel = pixels[(height - 1 - i / width) * width + i % width];
                    rgba[i * 4] = pixel.r;
                    rgba[i * 4 + 1] = pixel.g;
                    rgba[i * 4 + 2] = pixel.b;
                    rgba[i * 4 + 3] = pixel.a;
                }
                frames.Add(new GifAnimationFrame(rgba, TimeSpan.FromSeconds(FrameDelay)));
                progress = (float)frames.Count / (clip.Count + 1);
            }
            var path = Path.Combine(Application.persistentDataPath, "RecordGif" + index + ".gif");
            File.WriteAllBytes(path, GifEncoder.EncodeAnimation(frames, width, height, 4, new GifEncodeOptions { LoopCount = 0 }));
            progress = 1;
            onSaved(path);
        }
    }
}
