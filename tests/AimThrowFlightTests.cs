using UnityEngine;
using Xunit;

/// <summary>
/// Aiming with the keys, throwing by swipe or key, the disc's flight forces, the lift and drag
/// model and the culling bounds, with the tilt and camera limits.
/// </summary>
public class AimThrowFlightTests
{
	static readonly Vector3 discRest = new Vector3(0f, -0.095f, 0.325f);

	static float Signed(float angle)
	{
		return angle > 180f ? angle - 360f : angle;
	}

	static void Near(Vector3 expected, Vector3 actual, int digits)
	{
		Assert.Equal(expected.x, actual.x, digits);
		Assert.Equal(expected.y, actual.y, digits);
		Assert.Equal(expected.z, actual.z, digits);
	}

	/// <summary>
	/// Each key changes yaw or pitch by 0.65, a slider by 0.025 a frame; power and hyzer hold in
	/// 0.1..1 (hyzer gives tilt -5..5), pitching up holds at 345 once it passes -15. The aim target
	/// (set up by Player.Start) lies power x reach ahead, the arrow on it.
	/// </summary>
	[Theory]
	[InlineData("Left", 4, -2.6f, 0f, 0.6f, 0f, 0.55f)]
	[InlineData("Right", 4, 2.6f, 0f, 0.6f, 0f, 0.55f)]
	[InlineData("Up", 4, 0f, -2.6f, 0.6f, 0f, 0.65f)]
	[InlineData("Up", 23, 0f, -14.95f, 0.6f, 0f, 0.7f)]
	[InlineData("Up", 40, 0f, -15f, 0.6f, 0f, 0.7f)]
	[InlineData("Down", 4, 0f, 2.6f, 0.6f, 0f, 0.45f)]
	[InlineData("PowerUp", 4, 0f, 0f, 0.7f, 0f, 0.55f)]
	[InlineData("PowerUp", 20, 0f, 0f, 1f, 0f, 0.55f)]
	[InlineData("PowerDown", 25, 0f, 0f, 0.1f, 0f, 0.55f)]
	[InlineData("HookLeft", 4, 0f, 0f, 0.6f, -10f / 9f, 0.55f)]
	[InlineData("HookLeft", 25, 0f, 0f, 0.6f, -5f, 0.55f)]
	[InlineData("HookRight", 25, 0f, 0f, 0.6f, 5f, 0.55f)]
	public void AimKeysTurnPitchPowerAndTiltWithinLimits(string key, int frames, float yaw, float pitch, float power, float tilt, float elevation)
	{
		GameScene s = Scenes.Game();
		GameBRIMENIX game = GameBRIMENIX.Instance;
		Assert.Same(s.CrossTarget, game.crossTarget);

		Host.HoldKey(key, frames);

		Vector3 angles = s.CameraAimer.transform.localEulerAngles;
		Assert.Equal(yaw, Signed(angles.y), 2);
		Assert.Equal(pitch, Signed(angles.x), 2);
		Assert.Equal(power, game.powerSliderVal, 4);
		Assert.Equal(tilt, game.discTiltCount, 3);
		Assert.Equal(elevation, game.DiscElevationAngle, 4);
		Vector3 target = s.CrossTarget.transform.position;
		Assert.Equal(0f, target.y, 4);
		Vector3 ahead = target - s.Disc.transform.position;
		ahead.y = 0;
		Assert.Equal(100f * power, ahead.magnitude, 2);
		Near((target - s.DirectionMarker.transform.position).normalized, s.DirectionMarker.transform.forward, 3);
	}

	/// <summary>
	/// The stick turns and pitches the view by 0.65 a frame per unit of its axes; letting it go
	/// respawns the trail preview, which freezes after trailPathTime.
	/// </summary>
	[Fact]
	public void StickLooksAroundAndItsReleaseFreezesTheTrail()
	{
		GameScene s = Scenes.Game();
		TouchStick stick = s.Stick.GetStick(StickLook.STICK_STICK);

		stick.Press(new Vector2(1f, 0.5f));
		Engine.RunFrames(10);
		stick.Release();
		Engine.Step();

		Vector3 angles = s.CameraAimer.transform.localEulerAngles;
		Assert.Equal(6.5f, Signed(angles.y), 3);
		Assert.Equal(3.25f, Signed(angles.x), 3);
		GameObject trail = GameBRIMENIX.Instance.TrailPath;
		Assert.False(trail.rigidbody.isKinematic);
		Engine.RunSeconds(GameBRIMENIX.Instance.trailPathTime + 0.1f);
		Assert.True(trail.rigidbody.isKinematic);
	}

	[Fact]
	public void TurningWithTheKeysTurnsTheThrow()
	{
		GameScene s = Scenes.Game();

		Host.HoldKey("Right", 20);
		Vector3 look = s.MainCamera.transform.forward;
		Host.HoldKey("Shoot", 1);

		Vector3 throwDirection = GameBRIMENIX.Instance.StartingVelocity;
		look.y = throwDirection.y = 0;
		Near(look.normalized, throwDirection.normalized, 2);
	}

	[Fact]
	public void SwipeForwardThrowsTheDiscAtTheAimTarget()
	{
		GameScene s = Scenes.Game();
		GameBRIMENIX game = GameBRIMENIX.Instance;

		Host.SwipeForward();

		// Player.GetTrajectoryVelocity: flight time from the scaled distance, solved over
		// elevation x frames steps under gravity.
		Vector3 from = s.Disc.transform.position, to = s.CrossTarget.transform.position;
		float dt = Time.fixedDeltaTime;
		float steps = 0.55f * Mathf.Ceil((Vector3.Distance(from, to) * 3.2f / 100f + 0.8f) / dt);
		Vector3 velocity = (to - from - (steps * steps + steps) * dt * dt * Physics.gravity / 2f) / steps / dt;
		Assert.Equal(1, game.throwCount);
		Assert.True(game.DiscInAir);
		Assert.False(game.discReadyOnTeapad);
		Near(velocity, game.StartingVelocity, 3);
		Assert.Equal(game.StartingVelocity, s.Disc.rigidbody.velocity);
		Assert.False(s.Disc.rigidbody.isKinematic);
		Assert.True(s.FollowCamera.enabled);
		Assert.False(s.MainCamera.enabled);
		Assert.Same(s.Disc.transform, s.FollowCamera.GetComponent<SmoothFollow>().target);
	}

	[Fact]
	public void ShortForwardSwipePutsTheDiscBackWithoutAThrow()
	{
		GameScene s = Scenes.Game();
		// After a full throw has landed, a short push counts on its own.
		Host.SwipeForward();
		Host.RunUntil(s, () => GameBRIMENIX.Instance.discReadyOnTeapad, 30f);

		EasyTouch.Swipe(s.Disc, EasyTouch.SwipeDirection.Up, 3);

		Assert.Equal(1, GameBRIMENIX.Instance.throwCount);
		Assert.False(GameBRIMENIX.Instance.DiscInAir);
		Near(discRest, s.Disc.transform.localPosition, 5);
		Assert.True(s.Disc.rigidbody.isKinematic);
	}

	/// <summary>
	/// A sideways swipe tilts by 0.5 (backhand: left lowers, forehand: left raises), held within
	/// -5..5; the model rolls 0.09 rad a swipe only while the tilt is short of the limit.
	/// </summary>
	[Theory]
	[InlineData(EasyTouch.SwipeDirection.Left, true, 1, -0.5f, 1)]
	[InlineData(EasyTouch.SwipeDirection.Left, true, 12, -5f, 9)]
	[InlineData(EasyTouch.SwipeDirection.Right, true, 12, 5f, -9)]
	[InlineData(EasyTouch.SwipeDirection.Left, false, 1, 0.5f, 1)]
	public void SidewaysSwipesTiltTheDiscWithoutAThrow(EasyTouch.SwipeDirection direction, bool backhand, int swipes, float tilt, int rolls)
	{
		GameScene s = Scenes.Game();
		GameBRIMENIX game = GameBRIMENIX.Instance;
		game.BackHandThrow = backhand;
		game.ForeHandThrow = !backhand;

		for (int i = 0; i < swipes; i++)
		{
			EasyTouch.Swipe(s.Disc, direction, 2);
		}
		game.BackHandThrow = true;
		game.ForeHandThrow = false;

		Assert.Equal(tilt, game.discTiltCount);
		Assert.Equal(rolls * 0.09f * Mathf.Rad2Deg, Signed(s.Disc.transform.FindChild("disc").localEulerAngles.z), 2);
		Assert.Equal(0, game.throwCount);
		Assert.False(game.DiscInAir);
		Near(discRest, s.Disc.transform.localPosition, 5);
	}

	[Fact]
	public void ShootKeyThrowsOnceWhileTheDiscIsReady()
	{
		GameScene s = Scenes.Game();
		GameBRIMENIX game = GameBRIMENIX.Instance;

		Host.HoldKey("Shoot", 1);

		Assert.Equal(1, game.throwCount);
		Assert.True(game.DiscInAir);
		Assert.Equal(game.StartingVelocity, s.Disc.rigidbody.velocity);
		Assert.True(s.FollowCamera.enabled);

		Host.HoldKey("Shoot", 1);

		Assert.Equal(1, game.throwCount);
	}

	/// <summary>
	/// Putting within 30 scaled (9.4 units from the rig, 2.5 above the ground) or with POWER_PUTT:
	/// a putt's reach of 9; further out the disc's own reach comes back.
	/// </summary>
	[Theory]
	[InlineData(9f, false, true, 9)]
	[InlineData(9.2f, false, false, 100)]
	[InlineData(20f, true, true, 9)]
	public void PuttingTakesOverNearTheBasket(float away, bool powerPutt, bool putter, int reach)
	{
		GameScene s = Scenes.Game();
		GameBRIMENIX game = GameBRIMENIX.Instance;
		Vector3 basket = s.Baskets[1].transform.position;
		game.LOCALDiscLandPosition = basket + new Vector3(0, 2.5f, -3f);
		s.Tournament.goToNextPositionActivePlayer();
		Assert.True(game.MODE_PUTTER);

		game.POWER_PUTT = powerPutt;
		game.LOCALDiscLandPosition = basket + new Vector3(0, 2.5f, -away);
		s.Tournament.goToNextPositionActivePlayer();

		Assert.Equal(putter, game.MODE_PUTTER);
		Assert.Equal(reach, game.currentDiscMaxDistance);
		Vector3 ahead = s.CrossTarget.transform.position - s.Disc.transform.position;
		ahead.y = 0;
		Assert.Equal(reach * game.powerSliderVal, ahead.magnitude, 2);
	}

	/// <summary>
	/// A basket 25 ahead (80 scaled) takes the near wind band, WindSpeed/10; with tilt -2 the disc
	/// is pushed along its right by -1 - 6 = -7 each step: over 10 steps -7 / 0.175 x 0.2 = -8.
	/// </summary>
	[Fact]
	public void WindAndTiltPushTheThrownDiscSideways()
	{
		GameScene s = Scenes.Game();
		// Moved after the scene started: the throw itself must take the near band.
		s.Baskets[1].transform.position = new Vector3(0, 0, 25);
		GameBRIMENIX game = GameBRIMENIX.Instance;
		game.WindSpeed = 10;
		game.discTiltCount = -2;
		Host.SwipeForward();
		Vector3 start = s.Disc.rigidbody.velocity;

		Engine.RunFrames(10);

		Vector3 change = s.Disc.rigidbody.velocity - start;
		Assert.Equal(-8f, Vector3.Dot(change, s.Disc.transform.right), 3);
		Assert.Equal(-9.81f * 0.2f, change.y, 3);
	}

	/// <summary>
	/// Wind force WindSpeed over 10 within 100 (scaled camera to basket), 6 up to 200, 4 beyond;
	/// from the right it pushes left, from the left right; "trailPath" feels no wind; tilt adds
	/// right x tilt x 3. Mass 1, 5 steps: the velocity change is force x 0.1.
	/// </summary>
	[Theory]
	[InlineData("probe", "Right", 0f, 20f, -1.2f)]
	[InlineData("probe", "Right", 0f, 50f, -2f)]
	[InlineData("probe", "Left", 2f, 100f, 9f)]
	[InlineData("trailPath", "Right", -5f, 20f, -15f)]
	public void FlightForceFollowsWindBandAndTilt(string name, string wind, float tilt, float basketAhead, float force)
	{
		GameScene s = Scenes.Game();
		GameBRIMENIX game = GameBRIMENIX.Instance;
		s.Baskets[1].transform.position = s.MainCamera.transform.position + new Vector3(0, 0, basketAhead);
		game.windDirection = wind;
		game.WindSpeed = 12;
		game.discTiltCount = tilt;
		GameObject disc = new GameObject(name);
		Rigidbody body = disc.AddComponent<Rigidbody>();
		body.useGravity = false;
		disc.AddComponent<discStat>().PhysicsEnabled = true;
		disc.AddComponent<FrisbeePhysics>();

		Engine.RunFrames(5);

		Near(new Vector3(force * 0.1f, 0, 0), body.velocity, 4);
	}

	/// <summary>
	/// Alpha 0.5 taken at init: CL = 0.1 + 1.4 x 0.5 x pi/180, CD = 0.08 + 2.72 x (4.5 pi/180)^2;
	/// lift = rho v^2 A CL / 2 + m g, drag = -rho m v^2 A CD; along +x the drag goes on x, lift on y.
	/// </summary>
	[Fact]
	public void LiftAndDragFollowTheModel()
	{
		Scenes.Clear();
		GameBRIMENIX.Instance.DiscElevationAngle = 0.5f;
		GameObject disc = new GameObject("driver");
		Rigidbody body = disc.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.velocity = new Vector3(20, 0, 0);
		DiscPhysicsDistance model = disc.AddComponent<DiscPhysicsDistance>();
		double cl = 0.1 + 1.4 * 0.5 * System.Math.PI / 180;
		double cd = 0.08 + 2.72 * System.Math.Pow(4.5 * System.Math.PI / 180, 2);
		double lift = 1.23 * 400 * 0.0568 * cl / 2 - 0.175 * 9.81;
		double drag = -1.23 * 0.175 * 400 * 0.0568 * cd;

		model.init();
		GameBRIMENIX.Instance.DiscElevationAngle = 0.7f;
		FrisbeeState state = model.progress(20);
		model.AddRequiredForceToDisc();
		Engine.Step();

		Assert.Equal(0.5, state.attack);
		Assert.Equal(lift, state.lift, 10);
		Assert.Equal(drag, state.drag, 10);
		Assert.Equal(drag, (body.velocity.x - 20) / 0.02, 3);
		Assert.Equal(lift, body.velocity.y / 0.02, 3);
		Assert.Equal(0f, body.velocity.z);
	}

	/// <summary>
	/// Camera at (0,10,0) looking along +x, depth (201 - 1)/2 + 1 = 101: the point (101,10,0), seen
	/// from a mesh at (100,0,0) turned 90 degrees, lies at local (0,10,1).
	/// </summary>
	[Fact]
	public void MeshBoundsSitHalfwayIntoTheView()
	{
		Scenes.Clear();
		Camera cam = new GameObject("cam").AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 10, 0);
		cam.transform.rotation = Quaternion.Euler(0, 90, 0);
		cam.nearClipPlane = 1;
		cam.farClipPlane = 201;
		GameObject sky = new GameObject("sky");
		sky.transform.position = new Vector3(100, 0, 0);
		sky.transform.rotation = Quaternion.Euler(0, 90, 0);
		MeshFilter filter = sky.AddComponent<MeshFilter>();
		sky.AddComponent<DisableFrustumCulling>().cam = cam;

		Engine.Step();

		Near(new Vector3(0, 10, 1), filter.mesh.bounds.center, 3);
		Assert.Equal(Vector3.one, filter.mesh.bounds.size);
	}
}
