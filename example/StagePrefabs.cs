// The host's part: the prefabs a stage loads (road blocks with their link tables, pieces, actors,
// effects, the HUD), built in code. The link tables and curves are the demo level's data.
using UnityEngine;
using LinkType = Road.LinkType;

/// <summary>
/// Registers builders for every prefab a stage loads and builds each as an object tree in code.
/// Road blocks get a RoadImpl with a table of links, each naming the side of the road the runner
/// rides on, the side it enters and the side it leaves. Links, Sides, Branch and WallOnTopFromLeft
/// assemble those tables. Block, Piece and Textured are the common shapes that the other builders
/// extend, and the HUD builder reuses MainScene.GetLifeParts for its no-life panel.
/// </summary>
public static class StagePrefabs
{
	public static void Register()
	{
		Resources.Register("Prefabs/Block/line0", () => Block("line0", Road.RoadType.line, Links(LinkType.LEFT, LinkType.RIGHT)));
		Resources.Register("Prefabs/Block/line1", () => Block("line1", Road.RoadType.line, Links(LinkType.TOP, LinkType.BOTTOM)));
		// line_b0 is line0's table with a wall set on the single link that rides the top side and
		// enters from the left.
		Resources.Register("Prefabs/Block/line_b0", () => Block("line_b0", Road.RoadType.line_b, WallOnTopFromLeft(Links(LinkType.LEFT, LinkType.RIGHT))));
		// Corners run clockwise: corner_a0 joins LEFT and TOP, a1 TOP and RIGHT, a2 RIGHT and
		// BOTTOM, and a3 BOTTOM and LEFT.
		LinkType[][] corners =
		{
			new[] { LinkType.LEFT, LinkType.TOP }, new[] { LinkType.TOP, LinkType.RIGHT },
			new[] { LinkType.RIGHT, LinkType.BOTTOM }, new[] { LinkType.BOTTOM, LinkType.LEFT },
		};
		for (int i = 0; i < corners.Length; i++)
		{
			// c and name are declared inside the loop body, so each registered lambda keeps its
			// own corner rather than the last one.
			LinkType[] c = corners[i];
			string name = "corner_a" + i;
			Resources.Register("Prefabs/Block/" + name, () => Block(name, Road.RoadType.corner_a, Links(c[0], c[1])));
		}
		// Six links, where only the two entering from LEFT are branches. Riding the top side, the
		// runner leaves by TOP; riding the bottom side, it leaves by RIGHT.
		Resources.Register("Prefabs/Block/forkroad0", () => Block("forkroad0", Road.RoadType.forkroad,
			Branch(Link(LinkType.TOP, LinkType.LEFT, LinkType.TOP)), Branch(Link(LinkType.BOTTOM, LinkType.LEFT, LinkType.RIGHT)),
			Link(LinkType.TOP, LinkType.RIGHT, LinkType.TOP), Link(LinkType.BOTTOM, LinkType.RIGHT, LinkType.LEFT),
			Link(LinkType.LEFT, LinkType.TOP, LinkType.LEFT), Link(LinkType.RIGHT, LinkType.TOP, LinkType.RIGHT)));
		Resources.Register("Prefabs/Block/exit0", Exit);

		// Acorns and items get a 20-unit trigger box and traps an 8-unit one; the size-0 pieces
		// further down get none.
		Resources.Register("Prefabs/Block/acorn", () => Piece<Coin>("acorn", 20f));
		Resources.Register("Prefabs/Block/item0", () => Piece<Item>("item0", 20f));
		Resources.Register("Prefabs/Block/trap0", () => Piece<Trap>("trap0", 8f));

		Resources.Register("Prefabs/Block/cart0", () => Cart("cart0"));
		Resources.Register("Prefabs/Block/cart1", () => Cart("cart1"));
		Resources.Register("Prefabs/Block/warp0", Warp);
		Resources.Register("Prefabs/Block/return_0", () => Return("return_0", LinkType.RIGHT));
		Resources.Register("Prefabs/Block/return_1", () => Return("return_1", LinkType.LEFT));
		Resources.Register("Prefabs/Block/switch0", Switch);

		Resources.Register("Prefabs/Block/trap2_0", Trap2);
		Resources.Register("Prefabs/Block/deco0", () => Piece<Decoration>("deco0", 0f));
		Resources.Register("Prefabs/Block/shadow0", () => Piece<CornerShadow>("shadow0", 0f));
		Resources.Register("Prefabs/Block/panel0", () => Piece<Panel>("panel0", 0f));
		Resources.Register("Prefabs/Ending/Ending", Ending);

		Resources.Register("Prefabs/Player", Player);
		Resources.Register("Prefabs/PlayerClone", PlayerClone);
		Resources.Register("Prefabs/PlayerImage", PlayerImage);
		Resources.Register("Prefabs/Beetle", () => Monster("Beetle"));
		Resources.Register("Prefabs/Monk", () => Monster("Monk"));
		Resources.Register("Prefabs/Shield", () => Textured("Shield").AddComponent<Shield>().gameObject);
		foreach (string effect in new[] { "BeetleEffect", "CoinEffect", "PlayerEffect", "ShieldEffect", "ExitEffect", "SpawnEffect" })
		{
			string name = effect;
			// Each effect path gets a builder for its own name, such as Prefabs/CoinEffect
			// building CoinEffect.
			Resources.Register("Prefabs/" + name, () => Effect(name));
		}
		Resources.Register("Prefabs/RoadHelper", RoadHelper);
		Resources.Register("Textures/line_exit", () => new Texture2D { name = "line_exit" });
		Resources.Register("Prefabs/UI/UI", UI);
		Resources.Register("Prefabs/UI/UIBackground", () => Build.Sprite("UIBackground", null, "game_bg").gameObject);
	}

	public static Road.LinkInfo Link(LinkType up, LinkType linkIn, LinkType linkOut)
	{
		return new Road.LinkInfo { linkUp = up, linkIn = linkIn, linkOut = linkOut };
	}

	/// <summary>
	/// A tap in the first 40% of the tile takes the other branch.
	/// </summary>
	static Road.LinkInfo Branch(Road.LinkInfo link)
	{
		link.startTurn = 0.4f;
		return link;
	}

	static LinkType[] Sides(LinkType side)
	{
		// Returns the two sides a road entering at side can be ridden on. LEFT or RIGHT give TOP
		// and BOTTOM, and TOP or BOTTOM give LEFT and RIGHT.
		return side == LinkType.LEFT || side == LinkType.RIGHT ? new[] { LinkType.TOP, LinkType.BOTTOM } : new[] { LinkType.LEFT, LinkType.RIGHT };
	}

	/// <summary>
	/// A road between two sides, both ways, on either side of the road.
	/// </summary>
	public static Road.LinkInfo[] Links(LinkType a, LinkType b)
	{
		LinkType[] upA = Sides(a);
		LinkType[] upB = Sides(b);
		// Links(LEFT, RIGHT) gives up TOP and BOTTOM for LEFT to RIGHT, then TOP and BOTTOM again
		// for RIGHT to LEFT. For a corner such as Links(LEFT, TOP), the two directions get
		// different ups: TOP and BOTTOM entering at LEFT, LEFT and RIGHT entering at TOP.
		return new[] { Link(upA[0], a, b), Link(upA[1], a, b), Link(upB[0], b, a), Link(upB[1], b, a) };
	}

	/// <summary>
	/// A wall on the top side of the road, met by a runner coming from the left.
	/// </summary>
	static Road.LinkInfo[] WallOnTopFromLeft(Road.LinkInfo[] links)
	{
		for (int i = 0; i < links.Length; i++)
			links[i].wall = links[i].linkUp == LinkType.TOP && links[i].linkIn == LinkType.LEFT;
		return links;
	}

	/// <summary>
	/// A road block: the road, its texture and the texture's second layer.
	/// </summary>
	public static GameObject Block(string name, Road.RoadType type, params Road.LinkInfo[] links)
	{
		GameObject root = new GameObject(name);
		RoadImpl road = root.AddComponent<RoadImpl>();
		road.roadType = type;
		// With no links passed, params gives an empty array, as happens for warp0.
		road.linkInfo = links;
		UITexture tex = Build.Add<UITexture>("tex", root.transform);
		// tex2 is a child of tex, a second texture layer over it.
		Build.Add<UITexture>("tex2", tex.transform);
		return root;
	}

	static GameObject Exit()
	{
		// The exit is a straight LEFT to RIGHT block with exitUp TOP and a 120 by 80 box.
		GameObject root = Block("exit0", Road.RoadType.exit, Links(LinkType.LEFT, LinkType.RIGHT));
		Exit exit = root.AddComponent<Exit>();
		exit.exitUp = LinkType.TOP;
		BoxCollider box = root.AddComponent<BoxCollider>();
		box.size = new Vector3(120f, 80f, 1f);
		return root;
	}

	static GameObject Cart(string name)
	{
		// A cart has no RoadImpl, only the Cart component and one texture.
		GameObject root = new GameObject(name);
		root.AddComponent<Cart>();
		Build.Add<UITexture>("tex", root.transform);
		return root;
	}

	/// <summary>
	/// The warp hole laid over a line: the runner comes out of it heading right on the top side.
	/// </summary>
	static GameObject Warp()
	{
		// Built with no links, so the warp's road has an empty link table.
		GameObject root = Block("warp0", Road.RoadType.warp);
		Warp warp = root.AddComponent<Warp>();
		warp.dir = LinkType.RIGHT;
		warp.up = LinkType.TOP;
		return root;
	}

	static GameObject Return(string name, LinkType linkType)
	{
		GameObject root = new GameObject(name);
		root.AddComponent<Return>().linkType = linkType;
		Build.Add<UITexture>("arrows", root.transform);
		return root;
	}

	static GameObject Switch()
	{
		// Same tex and tex2 layout as Block, but without a RoadImpl.
		GameObject root = new GameObject("switch0");
		root.AddComponent<Switch>();
		UITexture tex = Build.Add<UITexture>("tex", root.transform);
		Build.Add<UITexture>("tex2", tex.transform);
		return root;
	}

	/// <summary>
	/// A block with its texture; a trigger box of that size when it has one.
	/// </summary>
	static GameObject Piece<T>(string name, float size) where T : Block
	{
		GameObject root = new GameObject(name);
		root.AddComponent<T>();
		// A size of 0 skips the collider, so decorations, shadows and panels have none.
		if (size > 0f)
			root.AddComponent<BoxCollider>().size = new Vector3(size, size, 1f);
		Build.Add<UITexture>("tex", root.transform);
		return root;
	}

	/// <summary>
	/// A trap on the bottom side of its road: its texture turned over, its box below the centre.
	/// </summary>
	static GameObject Trap2()
	{
		GameObject root = Piece<Trap2>("trap2_0", 8f);
		// This relies on Piece having added the box, which holds because 8 is passed; the box
		// moves 10 units below centre.
		root.GetComponent<BoxCollider>().center = new Vector3(0f, -10f, 0f);
		// Child 0 is tex, the only child Piece adds, turned 180 degrees to face the bottom side.
		root.transform.GetChild(0).localRotation = Quaternion.Euler(0f, 0f, 180f);
		return root;
	}

	static GameObject PlayerClone()
	{
		GameObject root = new GameObject("PlayerClone");
		AfterImage afterImage = root.AddComponent<AfterImage>();
		afterImage.imageCount = 4;
		afterImage.lifeTime = 0.4f;
		// Four images, each living 0.4 seconds and starting at alpha 0.6; Host.Decorations counts
		// the UITextures under an AfterImage.
		afterImage.startAlpha = 0.6f;
		return root;
	}

	static GameObject PlayerImage()
	{
		GameObject root = new GameObject("PlayerImage");
		UITexture tex = Build.Add<UITexture>("tex", root.transform);
		// The alpha tween on the image's texture starts disabled.
		tex.gameObject.AddComponent<TweenAlpha>().enabled = false;
		return root;
	}

	static GameObject Ending()
	{
		GameObject root = new GameObject("Ending");
		root.AddComponent<Ending>();
		UISprite mascot = Build.Sprite("EndingMascot", root.transform, "ending_mascot");
		TweenPosition tween = Build.Tween(mascot.gameObject);
		tween.from = new Vector3(0f, -400f, 0f);
		tween.to = Vector3.zero;
		// Once enabled, the mascot moves from 400 units below to the origin over 1.5 seconds.
		tween.duration = 1.5f;
		return root;
	}

	static GameObject Textured(string name)
	{
		GameObject root = new GameObject(name);
		// The texture child is named after the object, such as PlayerTex or MonkTex.
		Build.Add<UITexture>(name + "Tex", root.transform);
		return root;
	}

	static GameObject Player()
	{
		GameObject root = Textured("Player");
		root.tag = "Player";
		root.AddComponent<Player>();
		root.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 1f);
		// Jump and the spin go on the texture child, not the root, so only the image turns while
		// the collider stays on the root.
		root.transform.GetChild(0).gameObject.AddComponent<Jump>();
		RotationPlayer spin = root.transform.GetChild(0).gameObject.AddComponent<RotationPlayer>();
		spin.rotationSpeed = 360f;
		// The spin starts disabled, and Host.Decorations reports it only while it is enabled.
		spin.enabled = false;
		return root;
	}

	public static GameObject Monster(string name)
	{
		GameObject root = Textured(name);
		root.tag = "Monster";
		root.AddComponent<Monster>();
		root.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 1f);
		return root;
	}

	static GameObject Effect(string name)
	{
		GameObject root = new GameObject(name);
		root.AddComponent<UITexture>().depth = 10;
		TextureSequence sequence = root.AddComponent<TextureSequence>();
		// Six frames named from the effect, such as CoinEffect0 to CoinEffect5.
		sequence.frames = new Texture[6];
		for (int i = 0; i < sequence.frames.Length; i++)
			sequence.frames[i] = new Texture2D { name = name + i };
		return root;
	}

	static GameObject RoadHelper()
	{
		GameObject root = new GameObject("RoadHelper");
		RoadHelper helper = root.AddComponent<RoadHelper>();
		helper.roadCurveStraight = Linear();
		helper.roadStraightCurve = Linear();
		helper.roadStraightCurveStraight = Linear();
		return root;
	}

	static AnimationCurve Linear()
	{
		// Keys at (0,0) and (1,1) with tangents of 1 make Evaluate return its input on 0 to 1, so
		// 0.25 gives 0.25.
		return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
	}

	/// <summary>
	/// The HUD with its popups.
	/// </summary>
	static GameObject UI()
	{
		GameObject root = new GameObject("UI");
		// Set before the children are built so Build.Object gives them UILayer too.
		root.layer = Build.UILayer;
		UIGame game = root.AddComponent<UIGame>();
		game.coinCountParent = Build.Object("CoinCount", root.transform);
		game.coinLable = Build.Label("CoinLabel", game.coinCountParent.transform);
		game.beetleCountParent = Build.Object("BeetleCount", root.transform);
		game.beetleLable = Build.Label("BeetleLabel", game.beetleCountParent.transform);
		// The beetle count starts hidden while the acorn count shows.
		game.beetleCountParent.SetActive(false);
		// Host.Tap clicks this button by its name, TouchArea, which runs UIGame.OnTouch.
		Build.Button("TouchArea", root.transform, game.OnTouch);
		game.pauseButton = Build.Button("Pause", root.transform, game.Pause).gameObject;
		game.dontTouch = Build.Object("DontTouch", root.transform);
		game.dontTouch.SetActive(false);

		UIPopup popup = Build.Add<UIPopup>("UIPopup", root.transform);
		popup.stageSelect = Panel("PausePanel", popup.transform);
		// stageSelect holds the pause panel, and that panel's Popup is also stored as pausePopup.
		game.pausePopup = popup.stageSelect.GetComponent<Popup>();
		Build.Button("Resume", popup.stageSelect.transform, game.Resume);
		Build.Button("PauseHome", popup.stageSelect.transform, popup.Home);
		popup.clear = Panel("ClearPanel", popup.transform);
		Build.Button("ClearHome", popup.clear.transform, popup.Home);
		popup.perfect = Panel("PerfectPanel", popup.transform);
		Build.Button("PerfectHome", popup.perfect.transform, popup.Home);
		popup.ending = Panel("EndingPanel", popup.transform);
		Build.Button("EndingHome", popup.ending.transform, popup.Home);
		popup.noLife = Panel("NoLife", popup.transform);
		// The no-life panel is a GetLife window with the NoLife prefix, plus a Home button.
		GetLife getLife = popup.noLife.AddComponent<GetLife>();
		MainScene.GetLifeParts(getLife, "NoLife");
		Build.Button("NoLifeClose", popup.noLife.transform, getLife.Disable);
		Build.Button("NoLifeHome", popup.noLife.transform, popup.Home);
		return root;
	}

	static GameObject Panel(string name, Transform parent)
	{
		GameObject panel = Build.Object(name, parent);
		Build.Popup(panel);
		// Each panel is a Popup with no parent and starts hidden.
		panel.SetActive(false);
		return panel;
	}
}
