// Stand-in for Unity's player loop (Unity is not rebuilt): the host builds scenes and calls Frame, which runs
// Start, Update, the coroutines and what the ad stand-ins answer on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Player
	{
		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public double until;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static List<Action> later = new List<Action>();
		static Stopwatch clock = Stopwatch.StartNew();
		static int frame;

		public static void Frame()
		{
			frame++;
			foreach (MonoBehaviour b in Active()) if (started.Add(b)) b.Call("Start");
			foreach (MonoBehaviour b in Active()) if (started.Contains(b)) b.Call("Update");
			foreach (Routine r in routines.ToList()) if (r.frame < frame) Step(r);
			List<Action> due = later;
			later = new List<Action>();
			foreach (Action a in due) Run(a);
			Input.down.Clear();
		}

		// runs frames until done() holds, for at most the given real seconds
		public static bool RunUntil(Func<bool> done, double seconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				if (watch.Elapsed.TotalSeconds > seconds) return false;
				Frame();
				Thread.Sleep(5);
			}
			return true;
		}

		public static void RunFor(double seconds) => RunUntil(() => false, seconds);

		// a new run: every object destroyed, and the engine's and the ad stand-ins' state as at launch
		public static void Reset()
		{
			objects.ToList().ForEach(Object.Destroy);
			routines.Clear();
			later.Clear();
			SceneManager.builders.Clear();
			PlayerPrefs.DeleteAll();
			Input.deviceOrientation = DeviceOrientation.Unknown;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.openedURL = null;
			Application.quit = false;
			GoogleMobileAd.Reset();
			AudienceNetwork.AdSettings.Reset();
		}

		internal static void Later(Action a) => later.Add(a);

		internal static void Start(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
		}

		static List<MonoBehaviour> Active() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		// runs a coroutine to its next yield: null and WaitForEndOfFrame wait a frame, WaitForSeconds real seconds,
		// and a yielded IEnumerator (WWW is one) runs until it ends
		static void Step(Routine r)
		{
			r.frame = frame;
			if (clock.Elapsed.TotalSeconds < r.until) return;
			try
			{
				while (r.owner && r.owner.gameObject.activeInHierarchy && r.stack.Count > 0)
				{
					IEnumerator top = r.stack.Peek();
					if (!top.MoveNext()) r.stack.Pop();
					else if (top.Current is IEnumerator inner) r.stack.Push(inner);
					else
					{
						if (top.Current is WaitForSeconds wait) r.until = clock.Elapsed.TotalSeconds + wait.seconds;
						return;
					}
				}
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
			routines.Remove(r);
		}

		static void Run(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		}
	}

	public class WaitForSeconds
	{
		internal double seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame
	{
	}
}
