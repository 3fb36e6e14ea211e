// Stand-in for the Moments GIF recorder: nothing is rendered, so each frame that it records is blank;
// Save writes them as an animated GIF through Sdcb.SimdCodecs.Gif.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sdcb.SimdCodecs.Gif;
using UnityEngine;

namespace Moments {
	public enum RecorderState {
		Recording,
		Paused
	}

	public class Recorder : MonoBehaviour {
		const int max_frames = 120;
		const int width = 32;
		const int height = 24;
		public Action OnPreProcessingDone;
		public Action<int, float> OnFileSaveProgress;
		public Action<int, string> OnFileSaved;
		public RecorderState State = RecorderState.Recording;
		List<RenderTexture> frames = new List<RenderTexture>();
		int saves;

		void Update() {
			if (State == RecorderState.Recording) {
				frames.Add(new RenderTexture());
				if (frames.Count > max_frames) {
					frames.RemoveAt(0);
				}
			}
		}
		public RenderTexture Pause() {
			State = RecorderState.Paused;
			return frames.LastOrDefault();
		}
		public void Resume() {
			State = RecorderState.Recording;
		}
		public void Stop() {
			frames.Clear();
		}
		/// <summary>
		/// Saving runs at once on the calling thread, so OnFileSaved has fired before Save returns.
		/// The Moments recorder encodes on a worker thread and reports later.
		/// </summary>
		public void Save(string filename) {
			int id = saves++;
			OnPreProcessingDone();
			int count = Math.Max(frames.Count, 1);
			List<GifAnimationFrame> gif = new List<GifAnimationFrame>();
			for (int i = 0; i < count; i++) {
				gif.Add(new GifAnimationFrame(new byte[width * height * 3], TimeSpan.FromSeconds(1 / 60.0)));
				OnFileSaveProgress(id, (i + 1f) / count);
			}
			string path = Path.Combine(Application.persistentDataPath, filename + ".gif");
			File.WriteAllBytes(path, GifEncoder.EncodeAnimation(gif, width, height, 3, new GifEncodeOptions()));
			OnFileSaved(id, path);
		}
	}
}
