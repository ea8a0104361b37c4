using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parts of the engine and the device that the stand-in leaves to its host: the contacts of a
/// flying disc with the ground (y = 0) and the basket, and the player's keys and swipes.
/// </summary>
public static class Host
{
	public const float BasketRadius = 1f, BasketHeight = 1.5f;

	static readonly HashSet<GameObject> touching = new HashSet<GameObject>();

	/// <summary>
	/// Reports this frame's contacts for the thrown disc and a watched one, as the engine would.
	/// </summary>
	public static void ReportContacts(GameScene s)
	{
		Contact(s, GameBRIMENIX.Instance.currentDisc);
		Contact(s, GameBRIMENIX.Instance.WatcherDisc);
	}

	static void Contact(GameScene s, GameObject disc)
	{
		if (disc == null || disc.rigidbody == null || disc.rigidbody.isKinematic)
		{
			touching.Remove(disc);
			return;
		}
		Vector3 p = disc.transform.position;
		GameObject basket = GameBRIMENIX.Instance.DiscBasket;
		Vector3 d = p - basket.transform.position;
		d.y = 0;
		if (d.magnitude <= BasketRadius && p.y <= BasketHeight && disc.rigidbody.velocity.y < 0 && touching.Add(basket))
		{
			basket.transform.FindChild("chains").gameObject.SendMessage("OnTriggerEnter", disc.collider);
			basket.SendMessage("OnTriggerEnter", disc.collider);
			return;
		}
		if (p.y > 0)
		{
			touching.Remove(s.Ground);
			return;
		}
		// The ground holds the disc up.
		disc.transform.position = new Vector3(p.x, 0, p.z);
		disc.rigidbody.velocity = new Vector3(disc.rigidbody.velocity.x, 0, disc.rigidbody.velocity.z);
		if (touching.Add(s.Ground))
		{
			disc.SendMessage("OnCollisionEnter", new Collision(s.Ground.collider, p, Vector3.up));
		}
	}

	/// <summary>
	/// Runs frames with their contacts until done() holds; false when maxSeconds pass first.
	/// </summary>
	public static bool RunUntil(GameScene s, Func<bool> done, float maxSeconds)
	{
		for (float t = 0; t < maxSeconds; t += Time.fixedDeltaTime)
		{
			Engine.Step();
			ReportContacts(s);
			if (done())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Holds a key down for some frames, then lets it go.
	/// </summary>
	public static void HoldKey(string key, int frames)
	{
		cInput.SetKey(key, true);
		Engine.RunFrames(frames);
		cInput.SetKey(key, false);
		Engine.Step();
	}

	/// <summary>
	/// The player sets the power with the keys until the aim target lies as far as the basket.
	/// </summary>
	public static void AimPower()
	{
		GameBRIMENIX game = GameBRIMENIX.Instance;
		Vector3 d = game.DiscBasket.transform.position - game.currentDisc.transform.position;
		d.y = 0;
		float step = 0.025f * game.currentDiscMaxDistance;
		for (int i = 0; i < 40; i++)
		{
			float reach = game.currentDiscMaxDistance * game.powerSliderVal;
			if (reach - d.magnitude > step / 2 && game.powerSliderVal > 0.1f)
			{
				HoldKey("PowerDown", 1);
			}
			else if (d.magnitude - reach > step / 2 && game.powerSliderVal < 1f)
			{
				HoldKey("PowerUp", 1);
			}
			else
			{
				return;
			}
		}
	}

	/// <summary>
	/// A finger swipes the disc forward.
	/// </summary>
	public static void SwipeForward()
	{
		EasyTouch.Swipe(GameBRIMENIX.Instance.currentDisc, EasyTouch.SwipeDirection.Up, 6);
	}
}
