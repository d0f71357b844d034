// Stand-in for Unity's rendering, animation, sound and UI components, not the real UnityEngine:
// they keep the state the game's scripts set and draw, play or show nothing.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour { }

	public class LineRenderer : Behaviour {
		public float startWidth, endWidth;
		readonly Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition(int index) => positions[index];
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	public class ParticleSystem : Component {
		public int particleCount;
		public void Emit(int count) => particleCount += count;
		public void Stop() => particleCount = 0;
	}

	public struct AnimatorStateInfo {
		internal string name;
		public bool IsName(string name) => this.name == name;
	}

	public class Animator : Behaviour {
		public string state = "";
		float since;
		// What the controller asset's exit times would do: a state that moves on to the next
		// after the given seconds.
		public readonly Dictionary<string, (string next, float after)> exits = new Dictionary<string, (string, float)>();
		public void Play(string stateName) {
			if (state != stateName) {
				state = stateName;
				since = Time.time;
			}
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };
		internal void Tick() {
			if (exits.TryGetValue(state, out var e) && Time.time - since >= e.after) Play(e.next);
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public float fillAmount;
	}

	public class Text : Component {
		public string text;
	}
}
