using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Records its messages (and the frame of each) in a shared log.</summary>
public class CoreProbe : MonoBehaviour
{
	public static readonly List<string> Log = new List<string>();
	public string label = "p";
	public GameObject target;
	public List<string> items = new List<string>();
	[SerializeField]
	private int hidden;
	private int notSerialized;
	[System.NonSerialized]
	public int runtimeOnly;

	public void SetHidden(int value)
	{
		hidden = value;
		notSerialized = value;
		runtimeOnly = value;
	}

	public int Hidden
	{
		get { return hidden; }
	}

	public int NotSerialized
	{
		get { return notSerialized; }
	}

	private void Record(string what)
	{
		Log.Add(label + ":" + what);
	}

	private void Awake() { Record("Awake"); }
	private void OnEnable() { Record("OnEnable"); }
	private void Start() { Record("Start"); }
	private void Update() { Record("Update"); }
	private void LateUpdate() { Record("LateUpdate"); }
	private void OnDisable() { Record("OnDisable"); }
	private void OnDestroy() { Record("OnDestroy"); }
	private void Poke(string text) { Record("Poke " + text); }
	private void OnMouseEnter() { Record("OnMouseEnter"); }
	private void OnMouseDown() { Record("OnMouseDown"); }
	private void OnMouseUpAsButton() { Record("OnMouseUpAsButton"); }
	private void OnMouseExit() { Record("OnMouseExit"); }
}

/// <summary>Runs coroutines and notes the frame at which each step happens.</summary>
public class CoreRoutines : MonoBehaviour
{
	public readonly List<string> steps = new List<string>();

	private void Note(string what)
	{
		steps.Add(what + "@" + Time.frameCount);
	}

	public IEnumerator Waits(float seconds)
	{
		Note("begin");
		yield return new WaitForSeconds(seconds);
		Note("waited");
	}

	public IEnumerator Outer()
	{
		Note("outer");
		yield return Inner();
		Note("outer-after");
		yield return StartCoroutine(Inner());
		Note("outer-end");
	}

	private IEnumerator Inner()
	{
		Note("inner");
		yield return null;
		Note("inner-after");
	}
}

[Collection("Engine")]
public class CoreTests
{
	private static List<string> Frames(int n)
	{
		CoreProbe.Log.Clear();
		for (int i = 0; i < n; i++)
		{
			EngineLoop.RunFrame();
		}
		return new List<string>(CoreProbe.Log);
	}

	[Fact]
	public void MessagesRunInUnityOrder()
	{
		CoreProbe.Log.Clear();
		GameObject go = new GameObject("order");
		GameObject sleeping = new GameObject("sleeping");
		try
		{
			Order(go, sleeping);
		}
		finally
		{
			Object.DestroyImmediate(go);
			Object.DestroyImmediate(sleeping);
		}
	}

	private static void Order(GameObject go, GameObject sleeping)
	{
		CoreProbe probe = go.AddComponent<CoreProbe>();
		Assert.Equal(new[] { "p:Awake", "p:OnEnable" }, CoreProbe.Log);
		Assert.Equal(new[] { "p:Start", "p:Update", "p:LateUpdate", "p:Update", "p:LateUpdate" }, Frames(2));

		// A component added to an inactive object wakes when the object is activated.
		CoreProbe.Log.Clear();
		sleeping.SetActive(false);
		sleeping.AddComponent<CoreProbe>().label = "q";
		Assert.Empty(CoreProbe.Log);
		sleeping.SetActive(true);
		Assert.Equal(new[] { "q:Awake", "q:OnEnable" }, CoreProbe.Log);

		// Disabled behaviours get no Update; destruction waits for the end of the frame.
		CoreProbe.Log.Clear();
		probe.enabled = false;
		Assert.Equal(new[] { "p:OnDisable" }, CoreProbe.Log);
		Object.Destroy(sleeping);
		Assert.True(sleeping != null);
		List<string> log = Frames(1);
		Assert.Equal(new[] { "q:Start", "q:Update", "q:LateUpdate", "q:OnDisable", "q:OnDestroy" }, log);
		Assert.True(sleeping == null);
		Assert.Null(GameObject.Find("sleeping"));
		Object.DestroyImmediate(go);
		Assert.True(probe == null);
	}

	[Fact]
	public void CoroutinesWaitInSimulatedTimeAndNest()
	{
		GameObject go = new GameObject("routines");
		CoreRoutines r = go.AddComponent<CoreRoutines>();
		try
		{
			Routines(r);
		}
		finally
		{
			Time.timeScale = 1f;
			Object.DestroyImmediate(go);
		}
	}

	private static void Routines(CoreRoutines r)
	{
		EngineLoop.RunFrame();
		int f0 = Time.frameCount;
		float step = Time.deltaTime;
		r.StartCoroutine(r.Waits(step * 5));
		r.StartCoroutine(r.Outer());
		for (int i = 0; i < 6; i++)
		{
			EngineLoop.RunFrame();
		}
		Assert.Equal(new[]
		{
			"begin@" + f0, "outer@" + f0, "inner@" + f0,
			"inner-after@" + (f0 + 1), "outer-after@" + (f0 + 1), "inner@" + (f0 + 1),
			"inner-after@" + (f0 + 2), "outer-end@" + (f0 + 2), "waited@" + (f0 + 5)
		}, r.steps);

		// Half the time scale doubles the frames a wait takes; stopping ends the routine.
		r.steps.Clear();
		Time.timeScale = 0.5f;
		int f1 = Time.frameCount;
		r.StartCoroutine(r.Waits(step * 2));
		r.StartCoroutine("Waits", step);
		r.StopCoroutine("Waits");
		for (int i = 0; i < 5; i++)
		{
			EngineLoop.RunFrame();
		}
		Assert.Equal(new[] { "begin@" + f1, "begin@" + f1, "waited@" + (f1 + 4) }, r.steps);
	}

	[Fact]
	public void FindAndSendMessageReachPathsAndPrivateMethods()
	{
		GameObject root = new GameObject("findRoot");
		GameObject mid = new GameObject("mid");
		GameObject leaf = new GameObject("leaf");
		mid.transform.SetParent(root.transform);
		leaf.transform.SetParent(mid.transform);
		try
		{
			Assert.Same(leaf, GameObject.Find("findRoot/mid/leaf"));
			Assert.Same(leaf, GameObject.Find("mid/leaf"));
			Assert.Same(mid, GameObject.Find("/findRoot/mid"));
			Assert.Null(GameObject.Find("/mid/leaf"));
			Assert.Same(leaf.transform, root.transform.Find("mid/leaf"));
			mid.SetActive(false);
			Assert.Null(GameObject.Find("findRoot/mid/leaf"));
			Assert.Same(leaf.transform, root.transform.Find("mid/leaf"));
			mid.SetActive(true);

			leaf.AddComponent<CoreProbe>().label = "leaf";
			List<string> errors = new List<string>();
			Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Error) errors.Add(text); });
			CoreProbe.Log.Clear();
			leaf.SendMessage("Poke", "hi");
			root.BroadcastMessage("Poke", "all");
			root.SendMessage("Poke", "none", SendMessageOptions.DontRequireReceiver);
			Assert.Empty(errors);
			root.SendMessage("Poke", "none");
			Application.RegisterLogCallback(null);
			Assert.Equal(new[] { "leaf:Poke hi", "leaf:Poke all" }, CoreProbe.Log);
			Assert.Single(errors);
		}
		finally
		{
			Object.DestroyImmediate(root);
		}
	}

	[Fact]
	public void InstantiateCopiesTheTreeAndMapsReferences()
	{
		GameObject outside = new GameObject("outside");
		GameObject source = new GameObject("source");
		GameObject child = new GameObject("child");
		child.transform.SetParent(source.transform);
		child.transform.localPosition = new Vector3(1f, 2f, 3f);
		CoreProbe p = source.AddComponent<CoreProbe>();
		p.label = "copy";
		p.target = child;
		p.items.Add("x");
		p.SetHidden(7);
		CoreProbe q = child.AddComponent<CoreProbe>();
		q.target = outside;
		GameObject clone = null;
		try
		{
			CoreProbe.Log.Clear();
			clone = Object.Instantiate(source, new Vector3(10f, 0f, 0f), Quaternion.identity);
			Assert.Equal("source(Clone)", clone.name);
			Assert.Contains("copy:Awake", CoreProbe.Log);
			CoreProbe cp = clone.GetComponent<CoreProbe>();
			Transform cc = clone.transform.Find("child");
			Assert.NotSame(p, cp);
			Assert.Equal("copy", cp.label);
			Assert.Same(cc.gameObject, cp.target);
			Assert.Same(outside, cc.GetComponent<CoreProbe>().target);
			Assert.Equal(new[] { "x" }, cp.items);
			Assert.NotSame(p.items, cp.items);
			Assert.Equal(7, cp.Hidden);
			Assert.Equal(0, cp.NotSerialized);
			Assert.Equal(0, cp.runtimeOnly);
			Assert.Equal(new Vector3(11f, 2f, 3f), cc.position);
		}
		finally
		{
			Object.DestroyImmediate(clone);
			Object.DestroyImmediate(source);
			Object.DestroyImmediate(outside);
		}
	}

	[Fact]
	public void MouseMessagesGoToTheColliderUnderThePointer()
	{
		GameObject eye = new GameObject("eye", typeof(Camera));
		eye.tag = "MainCamera";
		eye.transform.position = new Vector3(0f, 0f, -10f);
		GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cube.AddComponent<CoreProbe>().label = "cube";
		try
		{
			Input.QueueMouseMove(new Vector2(Screen.width / 2f, Screen.height / 2f), 0);
			Input.QueueMouseButton(0, true, 1);
			Input.QueueMouseButton(0, false, 2);
			Input.QueueMouseMove(new Vector2(1f, 1f), 3);
			List<string> mouse = Frames(4).FindAll(line => line.Contains("Mouse"));
			Assert.Equal(new[] { "cube:OnMouseEnter", "cube:OnMouseDown", "cube:OnMouseUpAsButton", "cube:OnMouseExit" }, mouse);
		}
		finally
		{
			Object.DestroyImmediate(eye);
			Object.DestroyImmediate(cube);
		}
	}

	[Fact]
	public void PlayerCommandsAddSetAndShowTheTree()
	{
		StringWriter output = new StringWriter();
		Player.Commands commands = new Player.Commands(output);
		commands.Run(new StringReader("add \"cmd root/kid\" CoreProbe\nset \"cmd root/kid\" CoreProbe label hello\nset \"cmd root/kid\" CoreProbe target \"cmd root\"\nsend \"cmd root/kid\" Poke there\nframes 1\ntree\nquit\nframes 1"));
		try
		{
			Assert.Contains("hello:Poke there", CoreProbe.Log);
			Assert.Contains("cmd root: Transform\n  kid: Transform, CoreProbe\n", output.ToString().Replace("\r", ""));
			Assert.Same(GameObject.Find("cmd root"), GameObject.Find("cmd root/kid").GetComponent<CoreProbe>().target);
		}
		finally
		{
			Object.DestroyImmediate(GameObject.Find("cmd root"));
		}
	}
}
