// The start: does the engine's part. It builds level 0 (the colour screen) and level 1 (the park) in code,
// reads commands (send NAME MESSAGE, key NAME VALUE, wait SECONDS) and prints what the screen shows.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// Prints level 0's screen first. Then, for each non-blank input line, it echoes the line after
	/// "&gt; " and prints what Run gives. The loop ends at end of input, when ReadLine returns
	/// null.
	/// </summary>
	static void Main()
	{
		Begin();
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
			if (line.Trim() != "")
				Console.WriteLine("> " + line + "\n" + Run(line));
	}

	/// <summary>A fresh game at level 0.</summary>
	public static void Begin()
	{
		// Reset must come first: it empties the scene, input and PlayerPrefs, sets the frame to 0
		// and stores the builders, so index 0 runs Level0 and index 1 runs Level1.
		Engine.Reset(Level0, Level1);
		// Builds level 0 and sends Awake and OnEnable to its active behaviours. Start waits for
		// the first Step, so the opening screen comes before any Start has run.
		Application.LoadLevel(0);
	}

	/// <summary>Runs one command and gives the screen, or says what it did not know.</summary>
	public static string Run(string command)
	{
		// Empty entries are dropped, so extra spaces do no harm; any other word count falls
		// through to the unknown-command reply.
		string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Filled by TryParse. key stores the value without running a frame. wait runs
		// round(seconds / 0.02) frames: wait 0.5 runs 25, while wait 0.01 gives exactly 0.5, which
		// Math.Round takes to 0, so no frame runs.
		float value;
		if (w.Length == 3 && w[0] == "send")
		{
			// Only active objects are found, so an object that is hidden gives the not-found
			// reply.
			GameObject target = GameObject.Find(w[1]);
			if (target == null) return "no active object is called " + w[1];
			// Every behaviour on the target with a parameterless method of that name gets the
			// call; one frame then runs before the screen is built.
			target.SendMessage(w[2]);
			Engine.Step();
		}
		else if (w.Length == 3 && w[0] == "key" && float.TryParse(w[2], out value))
			Engine.input[w[1]] = value;
		else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], out value))
			for (int i = 0; i < Math.Round(value / Time.deltaTime); i++) Engine.Step();
		else
			return "unknown command: " + command;
		return Screen();
	}

	/// <summary>
	/// Gives one header line, then for each active object, in creation order, a line per part it
	/// has. An object with a label and a renderer gives two lines; one with none of these parts
	/// gives none. Time is the frame count × 0.02.
	/// </summary>
	public static string Screen()
	{
		StringBuilder s = new StringBuilder(string.Format("level {0}, time {1:F2}\n", Application.loadedLevel, Time.time));
		foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
		{
			UILabel label = g.GetComponent<UILabel>();
			UISprite sprite = g.GetComponent<UISprite>();
			CharacterController controller = g.GetComponent<CharacterController>();
			if (label != null) s.AppendFormat("{0} \"{1}\" {2}\n", g.name, label.text.Replace("\n", " / "), label.color);
			if (sprite != null) s.AppendFormat("{0} {1}\n", g.name, sprite.color);
			if (g.renderer != null) s.AppendFormat("{0} {1}\n", g.name, g.renderer.material.color);
			// speed is the last Move's displacement divided by 0.02, so a step of 0.1 reads 5.0.
			if (controller != null)
				s.AppendFormat("{0} {1} speed {2:F1} {3}\n", g.name, g.transform.position, controller.velocity.magnitude, controller.isGrounded ? "grounded" : "in the air");
			// The camera has none of the parts checked above, so it is picked out by name.
			if (g.name == "Camera" || g.rigidbody != null) s.AppendFormat("{0} {1}\n", g.name, g.transform.position);
		}
		return s.ToString();
	}

	static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		return g;
	}

	/// <summary>The dude's parts, each with a Renderer, and its AssignDudeColors; the board goes under boardParent.</summary>
	static GameObject Dude(Transform parent, Transform boardParent)
	{
		GameObject dude = Make("Dude", parent);
		AssignDudeColors colors = dude.AddComponent<AssignDudeColors>();
		// A null parent means the dude itself. Every part gets a Renderer, so Screen lists its
		// colour.
		Func<string, string, Transform, GameObject> part = (name, tag, p) =>
		{
			GameObject g = Make(name, p ?? dude.transform, tag);
			g.AddComponent<Renderer>();
			return g;
		};
		colors.head = part("Head", "Untagged", null);
		colors.body = part("Torso", "torso", null);
		colors.arm1 = part("Arm1", "Untagged", null);
		colors.arm2 = part("Arm2", "Untagged", null);
		colors.leg1 = part("Leg1", "Untagged", null);
		colors.leg2 = part("Leg2", "Untagged", null);
		// In level 0 boardParent is null, so the board sits under the dude like the other parts;
		// in level 1 it goes under the Player instead.
		colors.board = part("Board", "board", boardParent);
		return dude;
	}

	static void Level0()
	{
		ColorHolder holder = Make("ColorHolder").AddComponent<ColorHolder>();
		holder.skinColor = new Color(1, 0.8f, 0.6f, 1);
		holder.topColor = Color.white;
		holder.bottomColor = new Color(0.2f, 0.2f, 0.6f, 1);
		holder.boardColor = new Color(0.6f, 0.4f, 0.2f, 1);
		GameObject dude = Dude(null, null);
		var swatches = new[] {
			("SkinPale", "skin", new Color(1, 0.9f, 0.8f, 1)), ("SkinDark", "skin", new Color(0.4f, 0.25f, 0.1f, 1)),
			("TopRed", "top", Color.red), ("TopGreen", "top", Color.green),
			("BottomBlack", "bottom", new Color(0, 0, 0, 1)), ("BottomGrey", "bottom", Color.grey),
			("BoardYellow", "board", Color.yellow), ("BoardMagenta", "board", Color.magenta) };
		foreach (var (name, part, color) in swatches)
		{
			GameObject swatch = Make(name);
			swatch.AddComponent<UISprite>().color = color;
			swatch.AddComponent<ColorButton>().part = part;
		}

		// An item's ID is its index in this list, because FindByID reads the first database by
		// index: Iron Helm 0, Leather Vest 1, Short Sword 2, Steel Helm 3.
		InvDatabase database = Make("Database").AddComponent<InvDatabase>();
		var items = new[] { ("Iron Helm", InvBaseItem.Slot.Head, 1, 5), ("Leather Vest", InvBaseItem.Slot.Body, 2, 6),
			("Short Sword", InvBaseItem.Slot.Weapon, 3, 9), ("Steel Helm", InvBaseItem.Slot.Head, 5, 12) };
		foreach (var (name, slot, min, max) in items)
			database.items.Add(new InvBaseItem { name = name, slot = slot, minItemLevel = min, maxItemLevel = max });
		InvEquipment equipment = dude.AddComponent<InvEquipment>();
		dude.AddComponent<EquipItems>().itemIDs = new[] { 0, 2, 9 };
		Make("RandomItem").AddComponent<EquipRandomItem>().equipment = equipment;
		foreach (InvBaseItem.Slot slot in new[] { InvBaseItem.Slot.Head, InvBaseItem.Slot.Body, InvBaseItem.Slot.Weapon })
		{
			// Named from the enum, e.g. HeadSlot. Its label is on the same object, so Screen
			// prints the slot's text.
			UIEquipmentSlot equipmentSlot = Make(slot + "Slot").AddComponent<UIEquipmentSlot>();
			equipmentSlot.equipment = equipment;
			equipmentSlot.slot = slot;
			equipmentSlot.label = equipmentSlot.gameObject.AddComponent<UILabel>();
		}
	}

	static GameObject Box(string name, float x, float y, float z, float width, float height, float length, float pitch = 0)
	{
		GameObject g = Make(name);
		g.transform.position = new Vector3(x, y, z);
		g.transform.rotation = Quaternion.Euler(pitch, 0, 0);
		// size holds full extents; Physics.Cast halves them.
		g.AddComponent<BoxCollider>().size = new Vector3(width, height, length);
		return g;
	}

	static UILabel Label(string name, string text = "")
	{
		UILabel label = Make(name).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Inactive, so both Step's falling and Screen skip it. Instantiate copies it and activates the
	/// copy.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject g = Make(name);
		g.AddComponent<Rigidbody>();
		g.SetActive(false);
		return g;
	}

	static void Level1()
	{
		// Centre y -1 and height 2 put the top face at y 0, spanning x -20 to 20 and z -40 to 60.
		Box("Floor", 0, -1, 10, 40, 2, 100);
		// The Ramp rises toward +z from z 20 to a crest 2 high at z 27.7; from there the Slope falls to the floor at z 39.5.
		Box("Ramp", 0, 0.5f, 24, 8, 1, 8, -15);
		Box("Slope", 0, 0.484f, 33.56f, 8, 1, 12, 10);
		Box("Wall", 0, 2, -31, 40, 4, 2);

		GameObject player = Make("Player", null, "Player");
		// 0.26 is the floor top 0, plus half the height 0.25, plus the controller's 0.01 skin: the
		// height Move snaps a grounded controller to.
		player.transform.position = new Vector3(0, 0.26f, 0);
		CharacterController controller = player.AddComponent<CharacterController>();
		controller.height = 0.5f;
		controller.radius = 0.25f;
		PlayerMove move = player.AddComponent<PlayerMove>();
		player.AddComponent<AudioSource>();
		GameObject dude = Dude(player.transform, player.transform);
		GameObject sphere = Make("TrickSphere");
		var blocks = new[] {
			("Front", 0, 0, 1), ("FrontRight", 1, 0, 1), ("Right", 1, 0, 0), ("BackRight", 1, 0, -1), ("Back", 0, 0, -1),
			("BackLeft", -1, 0, -1), ("Left", -1, 0, 0), ("FrontLeft", -1, 0, 1), ("TopFront", 0, 1, 1), ("Top", 0, 1, 0),
			("TopBack", 0, 1, -1), ("DownBack", 0, -1, -1), ("Down", 0, -1, 0), ("FrontDown", 0, -1, 1),
			("FrontDownRight", 1, -1, 1), ("DownRight", 1, -1, 0), ("DownBackRight", 1, -1, -1),
			("FrontDownLeft", -1, -1, 1), ("DownBottomLeft", -1, -1, 0), ("DownBackLeft", -1, -1, -1) };
		foreach (var (name, x, y, z) in blocks)
		{
			GameObject block = Make(name, sphere.transform, "TrickBlock");
			// Layer 8 is the one bit set in trickTriggerLayers (1 << 8 = 256). floorCheckLayers 1
			// admits only layer 0, where every Box sits, so casts with that mask pass through
			// these blocks.
			block.layer = 8;
			// Each block sits 1.5 from the sphere's centre in its direction; FrontRight (1, 0, 1)
			// normalises to (0.71, 0, 0.71) and lands at (1.06, 0, 1.06).
			block.transform.localPosition = new Vector3(x, y, z).normalized * 1.5f;
			BoxCollider box = block.AddComponent<BoxCollider>();
			box.size = new Vector3(1.2f, 1.2f, 1.2f);
			box.isTrigger = true;
		}

		move.jumpClip = new AudioClip("jump");
		move.landClip = new AudioClip("land");
		move.torso = dude.transform.FindChild("Torso");
		move.groundAccel = 0.5f;
		move.decel = 0.98f;
		move.jumpGain = 0.02f;
		move.maxJump = 0.35f;
		move.groundTurnSpeed = 10;
		move.airTurnSpeed = 600;
		move.gravity = 1;
		move.killHeight = -10;
		// Vector3 is a struct, so this keeps the start point (0, 0.26, 0) however the player later
		// moves.
		move.resetPosition = player.transform.position;
		move.trickTriggerLayers = 1 << 8;
		move.floorCheckLayers = 1;
		move.trickSphere = sphere.transform;
		move.scoreLabel = Label("Score");
		move.comboLabel = Label("Combo");
		move.trickList = Label("Tricks");
		move.timerLabel = Label("Timer");
		move.animatorTorso = dude.AddComponent<Animator>();
		move.animatorLeg = dude.AddComponent<Animator>();

		GameManager manager = Make("Manager").AddComponent<GameManager>();
		manager.timerLabel = move.timerLabel;
		manager.bailSound = new AudioClip("bail");
		manager.bailPrefab = Prefab("BailDude");
		manager.bailBoard = Prefab("BailBoard");
		manager.checkSpawnLayers = 1;
		manager.statsScreen = Label("Stats", "UPGRADE: SPEED, JUMP OR SPIN").gameObject;
		manager.againButton = Label("Again", "AGAIN").gameObject;
		// They are hidden while the level is still building. Load's wake pass skips inactive
		// objects, so their components get no Awake until something activates them.
		manager.statsScreen.SetActive(false);
		manager.againButton.SetActive(false);

		GameObject camera = Make("Camera");
		camera.transform.position = new Vector3(0, 3, -6);
		CamFollow follow = camera.AddComponent<CamFollow>();
		follow.target = player.transform;
		follow.followSpeed = 2;
		follow.turnSpeed = 3;
	}
}
