using System;
using System.Collections;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Xunit;

public class RuntimeTests
{
	private struct Money
	{
		public int cents;

		public static Money operator +(Money a, Money b)
		{
			return new Money { cents = a.cents + b.cents };
		}

		public static implicit operator bool(Money m)
		{
			return m.cents != 0;
		}

		public static implicit operator Money(int cents)
		{
			return new Money { cents = cents };
		}
	}

	[Fact]
	public void AdditionConcatenatesStringsAndAddsNumbersInTheWiderType()
	{
		Assert.Equal("valasz3", RuntimeServices.op_Addition("valasz", (object)3));
		Assert.Equal("1/", RuntimeServices.op_Addition((object)1, "/"));
		Assert.Equal("x2", RuntimeServices.InvokeBinaryOperator("op_Addition", "x", 2));
		Assert.Equal(3, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, 2));
		Assert.Equal(3.5f, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, 2.5f));
		Assert.Equal(3L, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, 2L));
		Assert.Equal(5, ((Money)RuntimeServices.InvokeBinaryOperator("op_Addition", new Money { cents = 2 }, new Money { cents = 3 })).cents);
		Assert.Throws<MissingMethodException>(() => RuntimeServices.InvokeBinaryOperator("op_Addition", new object(), 1));
	}

	[Fact]
	public void CoercionConvertsNumbersUsesImplicitOperatorsAndLeavesTheRest()
	{
		Assert.Equal(3, RuntimeServices.Coerce(3.0, typeof(int)));
		Assert.Equal(2f, RuntimeServices.Coerce(2, typeof(float)));
		Assert.Equal(7, ((Money)RuntimeServices.Coerce(7, typeof(Money))).cents);
		Assert.Equal(new int[] { 1, 2 }, RuntimeServices.Coerce(new UnityScript.Lang.Array(1, 2), typeof(int[])));
		Assert.Equal("x", RuntimeServices.Coerce("x", typeof(int)));
		Assert.Equal(4, RuntimeServices.UnboxInt32("4"));
		Assert.False(RuntimeServices.ToBool(null) || RuntimeServices.ToBool(0) || RuntimeServices.ToBool(0.0f) || RuntimeServices.ToBool(""));
		Assert.False(RuntimeServices.ToBool(new Money()));
		Assert.True(RuntimeServices.ToBool(new Money { cents = 1 }) && RuntimeServices.ToBool(2) && RuntimeServices.ToBool(new object()));
	}

	[Fact]
	public void ArraysIndexFromTheEndConcatenateAndCompareElementWise()
	{
		int[] values = { 10, 20, 30 };
		Assert.Equal(30, values[RuntimeServices.NormalizeArrayIndex(values, -1)]);
		Assert.Equal(1, RuntimeServices.NormalizeArrayIndex(values, 1));
		Assert.Equal(new int[] { 1, 2, 3 }, RuntimeServices.AddArrays(typeof(int), new int[] { 1 }, new int[0], new int[] { 2, 3 }));
		Assert.True(RuntimeServices.op_Equality(new int[] { 1, 2 }, new long[] { 1, 2 }));
		Assert.False(RuntimeServices.op_Equality(new int[] { 1, 2 }, new int[] { 1 }));
		Assert.False(RuntimeServices.op_Equality(new int[] { 1 }, null));
		Assert.True(RuntimeServices.EqualityOperator(1, 1.0f) && RuntimeServices.EqualityOperator(null, null));
		Assert.False(RuntimeServices.EqualityOperator(1, "1") || RuntimeServices.EqualityOperator(-1, uint.MaxValue) || RuntimeServices.EqualityOperator(1, null));
		Assert.True(RuntimeServices.op_Member(2.0, new int[] { 1, 2 }));
	}

	[Fact]
	public void UnityScriptParsesStrictlyAndConvertsItsArrays()
	{
		Assert.Equal(12, UnityBuiltins.parseInt("12"));
		Assert.Equal(2, UnityBuiltins.parseInt(2.9f));
		Assert.Throws<FormatException>(() => UnityBuiltins.parseInt("12abc"));
		Assert.Throws<FormatException>(() => UnityBuiltins.parseInt("1.5"));
		Assert.Equal(1.5f, UnityBuiltins.parseFloat("1.5"));
		UnityScript.Lang.Array list = new int[] { 1, 2 };
		list.Push(3);
		Assert.Equal(new float[] { 1f, 2f, 3f }, list.ToBuiltin(typeof(float)));
		list.length = 1;
		Assert.Equal(new object[] { 1 }, list.ToArray());
		int[] counts = { 1, 2 };
		IEnumerator e = UnityRuntimeServices.GetEnumerator(counts);
		while (e.MoveNext())
		{
			UnityRuntimeServices.Update(e, (int)e.Current * 10);
		}
		Assert.Equal(new int[] { 10, 20 }, counts);
		Assert.False(UnityRuntimeServices.GetEnumerator(null).MoveNext());
	}

	[Fact]
	public void PluginHelpersResizeTexturesBilinearlyAndFindParentProcesses()
	{
		Texture2D texture = new Texture2D(2, 1);
		texture.SetPixel(0, 0, Color.black);
		texture.SetPixel(1, 0, Color.white);
		texture.Apply();
		TextureScale.Bilinear(texture, 4, 1);
		Assert.Equal(4, texture.width);
		float[] reds = { 0f, 0.25f, 0.75f, 1f };
		for (int x = 0; x < 4; x++)
		{
			Assert.Equal(reds[x], texture.GetPixel(x, 0).r, 2);
		}
		using (Process child = Process.Start(new ProcessStartInfo("sleep", "5")))
		{
			try
			{
				Assert.Equal(Process.GetCurrentProcess().Id, ProcessExtensions.ProcessExtensions.ParentProcess(child).Id);
			}
			finally
			{
				child.Kill();
			}
		}
	}

	[Fact]
	public void CookiesAreReadFromEverySetCookieHeader()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using (HttpListener server = new HttpListener())
		{
			server.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.Start();
			server.BeginGetContext(delegate(IAsyncResult ar)
			{
				HttpListenerContext context = server.EndGetContext(ar);
				context.Response.Headers.Add("Set-Cookie", "PHPSESSID=abc123; expires=Wed, 21 Oct 2037 07:28:00 GMT; path=/");
				context.Response.Headers.Add("Set-Cookie", "lang=hu; path=/");
				context.Response.Close();
			}, null);
			WWW www = new WWW("http://127.0.0.1:" + port + "/login");
			for (int i = 0; i < 500 && !www.isDone; i++)
			{
				Thread.Sleep(10);
			}
			System.Collections.Generic.Dictionary<string, string> cookies = UnityCookies.ParseCookies(www);
			Assert.Equal("abc123", cookies["PHPSESSID"]);
			Assert.Equal("hu", cookies["lang"]);
			Assert.Equal(2, cookies.Count);
		}
	}
}
