/*
 * Drives one board cell: it holds the cell's Gem and grid position, draws it with three UISprites,
 * and animates moving, removal and type changes. InGameManager, found as "Root", owns the grid
 * array glavnaMatrica, the shared list brojLopticaKojeSeKrecu and the end-of-move events, and this
 * class uses all three directly. Update moves a cell while krecemSe and canDrop hold. Once
 * lanacUspesan is also set, Update counts frames, fires the type's effect and destroys the cell.
 * OfarbajSe and the switchTo methods reassign the Gem, and SetColor and SetType rebuild the
 * sprites, effect children and pointValue to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GemScript : MonoBehaviour
{
	/// <summary>
	/// Caches every child and scene object the other methods use, so Awake must run before any
	/// OfarbajSe, SetType or movement call. ColorIcon, TypeIcon and IceIcon are required children
	/// and fill sprtRenderer slots 0, 1 and 2. The GameObject.Find calls for "Root", "tuowei",
	/// "heidong" and "position_heidong" must succeed, or the member access that follows each one
	/// throws. The effect children found with transform.Find are optional and stay null when
	/// absent, because the effect code creates them from Resources on first use.
	/// </summary>
	private void Awake()
	{
		this.myTransform = base.transform;
		// Starting score for a new cell; SetType overwrites it for most types once a Gem is
		// assigned.
		this.pointValue = 20f;
		// A null Path makes Update use straight-line movement toward targetPolozajUmatrici until a
		// caller assigns waypoints.
		this.Path = null;
		// Requires a scene object named "Root" that carries InGameManager; if Find returns null,
		// the GetComponent call throws.
		this._root_ = GameObject.Find("Root").GetComponent<InGameManager>();
		UIAtlas uiatlas = base.gameObject.GetComponent<UIAtlas>();
		this.sprtRenderer = new UISprite[3];
		this.sprtRenderer[0] = this.myTransform.FindChild("ColorIcon").GetComponent<UISprite>();
		this.sprtRenderer[1] = this.myTransform.FindChild("TypeIcon").GetComponent<UISprite>();
		this.sprtRenderer[2] = this.myTransform.FindChild("IceIcon").GetComponent<UISprite>();
		// The IceIcon sprite starts hidden; SetType turns it on only for the frozen special types.
		this.sprtRenderer[2].enabled = false;
		this.sprtRenderer[0].atlas = uiatlas;
		// Empty sprite names keep a new cell blank until SetColor and SetType pick names from the
		// manager's sprite tables.
		this.sprtRenderer[0].spriteName = string.Empty;
		this.sprtRenderer[1].atlas = uiatlas;
		this.sprtRenderer[1].spriteName = string.Empty;
		this.m_object = base.transform.Find("Object").gameObject;
		// animaCellPop and animaCellObj play together when a path ends in Update, on the ColorIcon
		// and Object children respectively.
		this.animaCellPop = base.transform.Find("ColorIcon").GetComponent<Animation>();
		this.animaCellObj = base.transform.Find("Object").GetComponent<Animation>();
		this.shootCell = GameObject.Find("tuowei");
		// The scene's tuowei object serves only as a template: it is stopped here, and
		// ShootFinalCells plays copies of it.
		this.shootCell.GetComponent<ParticleSystem>().Stop();
		// Local position used as the start of the ShootFinalCells trail, and as the target
		// DeadMove flies to when prize is 8.
		this.lunzituowei = GameObject.Find("position_lunzituowei").transform.localPosition;
		Transform transform = base.transform.Find("baiquan_xuanzhuan");
		if (transform != null)
		{
			this.m_infomationParticle = transform.gameObject;
		}
		this.chameleonChange = base.transform.Find("bianhua");
		transform = base.transform.Find("bianhua02");
		if (transform != null)
		{
			this.effectChange = transform.gameObject;
		}
		transform = base.transform.Find("bingdu");
		if (transform != null)
		{
			this.effectContagious = transform.gameObject;
		}
		transform = base.transform.Find("xingxing_bihua");
		if (transform != null)
		{
			this.effectXingxing = transform.gameObject;
		}
		transform = base.transform.Find("xingxing_texiao");
		if (transform != null)
		{
			this.effectStar = transform.gameObject;
		}
		GameObject gameObject = GameObject.Find("heidong");
		this.effectHeidong = gameObject.particleSystem;
		this.positionHeidong = GameObject.Find("position_heidong");
		// The tip animation sits on this cell's own GameObject; stopping it here keeps it idle
		// until AnimateTip plays it.
		this.animaTishi = base.gameObject.GetComponent<Animation>();
		if (this.animaTishi != null)
		{
			this.animaTishi.Stop();
		}
		// Target of the shuffle fly-outs. Activity mode uses the fixed local point (270, 310, 0);
		// other modes use the local position of position_heidong, read once here.
		if (InGameManager.IsActivity)
		{
			this.pozitionOutside = new Vector3(270f, 310f, 0f);
		}
		else
		{
			this.pozitionOutside = this.positionHeidong.transform.localPosition;
		}
	}

	/// <summary>
	/// Starts the move countdown for a cell whose bomb child already exists. x becomes the number
	/// of remaining moves, and the label shows it. KrajPoteza is subscribed to
	/// InGameManager.EndOfMove, so each finished move counts down by one. bombOnScreen rises here
	/// and falls again when the cell is removed in Update or converted by a switchTo method.
	/// Calling this twice subscribes KrajPoteza twice, so each move then subtracts two.
	/// </summary>
	public void ActivateBomb(int x)
	{
		this._root_.bombOnScreen++;
		this.bombValue = x;
		// bombChild is created only by the KillerBomb and FrozenKillerBomb branches of OfarbajSe;
		// without it the count is stored but not shown.
		if (this.bombChild)
		{
			this.bombChild.GetComponentInChildren<UILabel>().text = this.bombValue.ToString();
		}
		InGameManager.EndOfMove += this.KrajPoteza;
	}

	/// <summary>
	/// Subscribes to EndOfMoveRocket and sets chameleonThisTurn. As a result, the first end-of-move
	/// after creation is skipped, and ChangeColor starts on the one after.
	/// </summary>
	public void ActivateChameleon()
	{
		InGameManager.EndOfMoveRocket += this.KrajPotezaChameleon;
		this.chameleonThisTurn = true;
	}

	/// <summary>
	/// Registers a rocket: rocketOnScreen counts it, and KrajPotezaRocket on EndOfMoveRocket makes
	/// it climb one row per finished move until it is removed or converted.
	/// </summary>
	public void ActivateRocket()
	{
		this._root_.rocketOnScreen++;
		this.rocketthisturn = true;
		InGameManager.EndOfMoveRocket += this.KrajPotezaRocket;
	}

	/// <summary>
	/// Plays only when the cell has its own Animation component; StopAnimTip later stops it and
	/// resets scale and tint.
	/// </summary>
	public void AnimateTip()
	{
		if (this.animaTishi != null)
		{
			this.animaTishi.Play("animaTishi02");
		}
	}

	/// <summary>
	/// Shows m_infomationParticle, found by a three-step lookup that recurs across this class. It
	/// reuses the cached field, or else adopts a child of the same name, or else instantiates the
	/// prefab from Resources and parents it at local origin with unit scale. Setting the instance's
	/// name matters, because the next transform.Find relies on that exact name to avoid loading a
	/// second copy.
	/// </summary>
	private void Tishitexiao()
	{
		if (!this.m_infomationParticle)
		{
			Transform transform = base.transform.Find("baiquan_xuanzhuan");
			if (!transform)
			{
				GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/baiquan_xuanzhuan");
				this.m_infomationParticle = (UnityEngine.Object.Instantiate(original) as GameObject);
				this.m_infomationParticle.name = "baiquan_xuanzhuan";
				this.m_infomationParticle.transform.parent = base.transform;
				this.m_infomationParticle.transform.localPosition = new Vector3(0f, 0f, 0f);
				this.m_infomationParticle.transform.localScale = Vector3.one;
			}
			else
			{
				this.m_infomationParticle = transform.gameObject;
			}
		}
		this.m_infomationParticle.SetActive(true);
		this.m_infomationParticle.particleSystem.Play();
	}

	/// <summary>
	/// Launches a copy of the tuowei template that tweens from the lunzituowei point to this cell's
	/// local position. The copy is parented to this cell's parent, so both positions share one
	/// coordinate space. The copy is destroyed 1.5 seconds after launch.
	/// </summary>
	public void ShootFinalCells()
	{
		this.go = (UnityEngine.Object.Instantiate(this.shootCell, new Vector3(this.shootCell.transform.localPosition.x, this.shootCell.transform.localPosition.y, this.shootCell.transform.localPosition.z), Quaternion.identity) as GameObject);
		this.go.transform.parent = this.myTransform.parent;
		this.go.transform.localPosition = new Vector3(this.myTransform.transform.localPosition.x, this.myTransform.transform.localPosition.y, this.myTransform.transform.localPosition.z);
		this.go.transform.localScale = new Vector3(1f, 1f, 1f);
		this.go.transform.localRotation = Quaternion.identity;
		this.t_shootCell = this.go.GetComponent<TweenPosition>();
		// Activated explicitly so the tween runs even if the copied template was inactive.
		this.t_shootCell.gameObject.SetActive(true);
		this.t_shootCell.from.x = this.lunzituowei.x;
		this.t_shootCell.from.y = this.lunzituowei.y;
		this.t_shootCell.from.z = 0f;
		this.t_shootCell.to.x = this.myTransform.transform.localPosition.x;
		this.t_shootCell.to.y = this.myTransform.transform.localPosition.y;
		this.t_shootCell.to.z = this.myTransform.transform.localPosition.z;
		this.t_shootCell.Play();
		UnityEngine.Object.Destroy(this.go, 1.5f);
	}

	/// <summary>
	/// Snaps the transform back to its grid slot. A back value of 0 gives unit scale; any other
	/// value is used as a uniform scale. Position is column and row times 70, plus the manager's
	/// brojLRSym and brojUDSym offsets. For polozajUmatrici (3, 2) that is (210 + brojLRSym, 140 +
	/// brojUDSym, 0).
	/// </summary>
	public void ReSetPosAndScale(float back = 0f)
	{
		if (back == 0f)
		{
			this.myTransform.localScale = Vector3.one * 1f;
		}
		else
		{
			this.myTransform.localScale = Vector3.one * back;
		}
		this.myTransform.localPosition = new Vector3(this.polozajUmatrici.x * 70f + this._root_.brojLRSym, this.polozajUmatrici.y * 70f + this._root_.brojUDSym, 0f);
	}

	/// <summary>
	/// Runs CandyEff as a coroutine on the manager rather than on this cell, so destroying this
	/// cell's GameObject does not stop it.
	/// </summary>
	public void CollectCandyEffect()
	{
		this._root_.StartCoroutine(this._root_.CandyEff(this));
	}

	/// <summary>
	/// Removes one layer of a stone cell per call. The type checks run in the order Stone, Stone2,
	/// Stone3, and each downgrade lands on a type that was already tested, so one hit peels exactly
	/// one layer. Stone3 becomes Stone2, Stone2 becomes Stone, and a plain Stone is queued for
	/// removal. Points are awarded on every call at the current pointValue. The bljesakKamenPuca1
	/// particle spawns every time, whatever the type.
	/// </summary>
	public void BreakStone()
	{
		if (SoundManager.soundOn)
		{
			this._root_.soundDestroyStone.PlayOneShot(this._root_.soundDestroyStone.clip);
		}
		this._root_.AddPoints(this.polozajUmatrici, this.pointValue, this.tipLoptice.VratiBoju(), true, false, true);
		if (this.tipLoptice.GemType == GemTypeEnum.Stone)
		{
			// Collect levels count a removed stone through CollectStuff; energy is collected in
			// every level type.
			if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns)
			{
				this._root_.CollectStuff(this);
			}
			this._root_.CollectEnergy(this);
			this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
			this._root_.AnimatorControlerZaKamen();
			// These flags put the stone into Update's removal branch with redniBrojUlancu 1. It is
			// therefore destroyed once brojacPredEksploziju exceeds 1 × brzinaNestajanjaSledeceg +
			// 10, which is 13 with the default of 3. Joining brojLopticaKojeSeKrecu keeps that
			// list non-empty until Update removes the stone.
			this.krecemSe = true;
			this.lanacUspesan = true;
			this.vecProverena = true;
			this.redniBrojUlancu = 1;
			InGameManager.brojLopticaKojeSeKrecu.Add(this);
			this.canDrop = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Stone2)
		{
			this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
			this._root_.AnimatorControlerZaKamen();
			this.tipLoptice.GemType = GemTypeEnum.Stone;
			// SetType runs after the downgrade so the type sprite and pointValue match the new
			// layer.
			this.SetType(this.tipLoptice.GemType);
			this.canDrop = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Stone3)
		{
			this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
			this._root_.AnimatorControlerZaKamen();
			this.tipLoptice.GemType = GemTypeEnum.Stone2;
			this.canDrop = true;
			this.SetType(this.tipLoptice.GemType);
		}
		// The particle is parented to the manager's localHolder rather than to this cell, so it
		// outlives the cell until its own 1.5-second Destroy timer.
		GameObject gameObject = UnityEngine.Object.Instantiate(this._root_.bljesakKamenPuca1.gameObject) as GameObject;
		gameObject.transform.parent = this._root_.localHolder.transform;
		gameObject.transform.localPosition = this.myTransform.localPosition;
		gameObject.particleSystem.Play();
		UnityEngine.Object.Destroy(gameObject, 1.5f);
	}

	/// <summary>
	/// Sets the manager's proveriRupe flag, which WaitToBomb also raises when a bomb re-enters
	/// removal.
	/// </summary>
	private void Haha()
	{
		this._root_.proveriRupe = true;
	}

	/// <summary>
	/// EndOfMove handler for a KillerBomb countdown. Each finished move lowers bombValue by one,
	/// clamped at zero, and redraws the label. At zero the manager's BombEnd is raised and EndGame
	/// starts. Starting from 3, the third move reaches 0. Cells with markedForDestroy set ignore
	/// the event.
	/// </summary>
	private void KrajPoteza(object sender, EventArgs d)
	{
		if (!this.markedForDestroy)
		{
			this.bombValue--;
			if (this.bombValue < 0)
			{
				this.bombValue = 0;
			}
			this.bombChild.GetComponentInChildren<UILabel>().text = this.bombValue.ToString();
			if (this.bombValue == 0)
			{
				this._root_.BombEnd = true;
				base.StartCoroutine("EndGame");
			}
		}
	}

	/// <summary>
	/// EndOfMoveRocket handler with three outcomes. The first call after ActivateChameleon only
	/// clears chameleonThisTurn. A later call on a cell whose type is no longer Chameleon
	/// unsubscribes the handler. Otherwise, a cell not marked for destruction starts ChangeColor. A
	/// cell that stops being a Chameleon gets one more event before it unsubscribes, unless a
	/// switchTo method removed the handler first.
	/// </summary>
	private void KrajPotezaChameleon(object sender, EventArgs d)
	{
		if (this.chameleonThisTurn)
		{
			this.chameleonThisTurn = false;
		}
		else if (this.tipLoptice.gemType != GemTypeEnum.Chameleon)
		{
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		else if (!this.markedForDestroy)
		{
			base.StartCoroutine("ChangeColor");
		}
	}

	/// <summary>
	/// Each end of move makes a live rocket try to climb through ClimbUp; the argument 1 is the row
	/// step v.
	/// </summary>
	private void KrajPotezaRocket(object sender, EventArgs d)
	{
		if (!this.markedForDestroy)
		{
			base.StartCoroutine("ClimbUp", 1);
		}
	}

	/// <summary>
	/// Press and release handling for prop-tool mode. A press calls selektujemLopticu(pos, true)
	/// and tints the cell, but only while potezDozvoljen is set and the type is not blocked. A
	/// release on an unblocked cell calls selektujemLopticu(pos, false). When that call returns
	/// true, every item slot whose prop type equals m_PropToolsState is used; otherwise the prop
	/// state resets to None. A release on a blocked cell untints whichever cell currentClick names.
	/// Every release path then clears currentClick to (-1, -1).
	/// </summary>
	private void MousePropDownClick(bool down)
	{
		// While HaveTeachGem is set, only cells flagged m_IsTeach accept input; each mouse handler
		// here starts with this same guard.
		if (this._root_.HaveTeachGem && !this.m_IsTeach)
		{
			return;
		}
		if (down)
		{
			// Dead, frozen, contagious, DeadMoveThrough and stone cells cannot start a press.
			if (InGameManager.potezDozvoljen && this.tipLoptice.GemType != GemTypeEnum.Contagious && this.tipLoptice.GemType != GemTypeEnum.FrozenContagious && !this.tipLoptice.IsStone() && this.tipLoptice.GemType != GemTypeEnum.DeadMoveThrough && this.tipLoptice.GemType != GemTypeEnum.FrozenKillerBomb && this.tipLoptice.GemType != GemTypeEnum.Frozen && this.tipLoptice.GemType != GemTypeEnum.Dead)
			{
				this._root_.selektujemLopticu(this.polozajUmatrici, true);
				this.SelektujSe(true);
				return;
			}
		}
		else if (InGameManager.potezDozvoljen)
		{
			if (this.tipLoptice.GemType != GemTypeEnum.Dead && this.tipLoptice.GemType != GemTypeEnum.Contagious && this.tipLoptice.GemType != GemTypeEnum.FrozenContagious && !this.tipLoptice.IsLikeStone() && this.tipLoptice.GemType != GemTypeEnum.FrozenKillerBomb && this.tipLoptice.GemType != GemTypeEnum.Frozen && this.tipLoptice.GemType != GemTypeEnum.DeadMoveThrough)
			{
				if (this._root_.selektujemLopticu(this.polozajUmatrici, false))
				{
					// Loops over the player's SelectItemMaxCount slots, so m_ItemTools must hold
					// at least that many entries; every matching slot is used, not just the first.
					for (int i = 0; i < elSingleton<Player>.Instance.SelectItemMaxCount; i++)
					{
						if (this._root_.m_ItemTools[i].GetPropType() == this._root_.m_PropToolsState)
						{
							this._root_.m_ItemTools[i].UseItem();
						}
					}
				}
				else
				{
					this._root_.m_PropToolsState = PropToolsEnum.None;
				}
				GemScript.currentClick = Vector2.one * -1f;
				return;
			}
			// currentClick.x of -1 means no cell is held, so there is nothing to untint.
			if (GemScript.currentClick.x != -1f)
			{
				this._root_.glavnaMatrica[(int)GemScript.currentClick.x, (int)GemScript.currentClick.y].SelektujSe(false);
			}
			GemScript.currentClick = Vector2.one * -1f;
		}
	}

	/// <summary>
	/// Starts a drag. The cell qualifies only while moves are allowed, endOfGame is false and the
	/// type is not blocked. A qualifying cell is passed to selektujemLopticu(pos, true), stored in
	/// the static currentClick and tinted. clickStarted is set so MouseEnterClick on a neighbour
	/// can finish the move. Because currentClick is static, only one pressed cell is tracked for
	/// the whole board.
	/// </summary>
	private void MouseDownClick()
	{
		if (this._root_.HaveTeachGem && !this.m_IsTeach)
		{
			return;
		}
		if (InGameManager.potezDozvoljen && !InGameManager.endOfGame && this.tipLoptice.GemType != GemTypeEnum.Contagious && this.tipLoptice.GemType != GemTypeEnum.FrozenContagious && !this.tipLoptice.IsStone() && this.tipLoptice.GemType != GemTypeEnum.DeadMoveThrough && this.tipLoptice.GemType != GemTypeEnum.FrozenKillerBomb && this.tipLoptice.GemType != GemTypeEnum.Frozen && this.tipLoptice.GemType != GemTypeEnum.Dead)
		{
			this._root_.selektujemLopticu(this.polozajUmatrici, true);
			GemScript.currentClick = this.polozajUmatrici;
			GemScript.clickStarted = true;
			this.SelektujSe(true);
		}
	}

	/// <summary>
	/// Finishes a drag when the held button enters another cell. The entered cell must be unblocked
	/// and exactly one unit away in grid space. Vector2.Distance is 1 from (3, 4) to (3, 5) but
	/// about 1.41 to the diagonal (4, 5), so diagonals fall through to the untint path. On success,
	/// selektujemLopticu(pos, false) is called and the drag state is cleared, so entering further
	/// cells does nothing until the next press.
	/// </summary>
	private void MouseEnterClick()
	{
		if (this._root_.HaveTeachGem && !this.m_IsTeach)
		{
			return;
		}
		if (Input.GetMouseButton(0) && GemScript.clickStarted && InGameManager.potezDozvoljen && this.polozajUmatrici != GemScript.currentClick)
		{
			if (this.tipLoptice.GemType != GemTypeEnum.Dead && this.tipLoptice.GemType != GemTypeEnum.Contagious && this.tipLoptice.GemType != GemTypeEnum.FrozenContagious && !this.tipLoptice.IsLikeStone() && this.tipLoptice.GemType != GemTypeEnum.FrozenKillerBomb && this.tipLoptice.GemType != GemTypeEnum.Frozen && this.tipLoptice.GemType != GemTypeEnum.DeadMoveThrough && Vector2.Distance(this.polozajUmatrici, GemScript.currentClick) == 1f)
			{
				this._root_.selektujemLopticu(this.polozajUmatrici, false);
				GemScript.clickStarted = false;
				GemScript.currentClick = Vector2.one * -1f;
				return;
			}
			// The grid slot is checked as well as the marker, because that slot may hold null when
			// the entered cell is reached.
			if (GemScript.currentClick.x != -1f && this._root_.glavnaMatrica[(int)GemScript.currentClick.x, (int)GemScript.currentClick.y])
			{
				this._root_.glavnaMatrica[(int)GemScript.currentClick.x, (int)GemScript.currentClick.y].SelektujSe(false);
			}
			GemScript.currentClick = Vector2.one * -1f;
		}
	}

	/// <summary>
	/// Releasing over the pressed cell itself untints it. Every release clears the drag state, so
	/// an enter event after release cannot complete a move.
	/// </summary>
	private void MouseUpClick()
	{
		if (this._root_.HaveTeachGem && !this.m_IsTeach)
		{
			return;
		}
		if (GemScript.currentClick == this.polozajUmatrici)
		{
			this.SelektujSe(false);
		}
		GemScript.currentClick = Vector2.one * -1f;
		GemScript.clickStarted = false;
	}

	/// <summary>
	/// Stops the outbound shuffle and glides the cell back to targetPolozajUmatrici. StopCoroutine
	/// with a name only stops coroutines started by that same name, and MoveOut starts
	/// ShuffleMoveOut by name. ShuffleMoveBack removes the cell from brojLopticaKojeSeKrecu, where
	/// MoveOut added it, so a MoveOut with no later MoveBack leaves the cell in that list.
	/// </summary>
	public void MoveBack()
	{
		base.StopCoroutine("ShuffleMoveOut");
		base.StartCoroutine("ShuffleMoveBack");
	}

	/// <summary>
	/// Restart variant: stops ShuffleMoveOutRestart and runs ShuffleMoveBackestart, which leaves
	/// brojLopticaKojeSeKrecu alone. ShuffleMoveOutRestart destroys the GameObject once it arrives
	/// outside, so this only brings back a cell still on its way.
	/// </summary>
	public void MoveBackRestart()
	{
		base.StopCoroutine("ShuffleMoveOutRestart");
		base.StartCoroutine("ShuffleMoveBackestart");
	}

	/// <summary>
	/// Joins brojLopticaKojeSeKrecu before the fly-out, so the list stays non-empty until
	/// ShuffleMoveBack removes the cell.
	/// </summary>
	public void MoveOut()
	{
		InGameManager.brojLopticaKojeSeKrecu.Add(this);
		base.StartCoroutine("ShuffleMoveOut");
	}

	/// <summary>
	/// Unlike MoveOut, this does not join brojLopticaKojeSeKrecu, and the coroutine destroys the
	/// cell on arrival.
	/// </summary>
	public void MoveOutRestart()
	{
		base.StartCoroutine("ShuffleMoveOutRestart");
	}

	/// <summary>
	/// Picks a new random colour for a chameleon. Each try draws a value from the first
	/// brojRazlBoja entries of the manager's brojassembly. It then counts cells of that colour up
	/// to two steps left, right, below and above, skipping positions off the board and null slots.
	/// Two or more hits reject the draw. For example, with a same-coloured cell on each side,
	/// nadjeno is 2 and the loop draws again.
	/// </summary>
	private IEnumerator ChangeColor()
	{
		// Waits one frame, so the colour changes after the end-of-move event handler has returned.
		yield return null;
		int boja = (int)this._root_.brojassembly[UnityEngine.Random.Range(0, this._root_.brojRazlBoja)];
		int nadjeno;
		do
		{
			nadjeno = 0;
			boja = (int)this._root_.brojassembly[UnityEngine.Random.Range(0, this._root_.brojRazlBoja)];
			if (this.polozajUmatrici.x - 1f >= 0f)
			{
				if (this._root_.glavnaMatrica[(int)this.polozajUmatrici.x - 1, (int)this.polozajUmatrici.y] != null && this._root_.glavnaMatrica[(int)this.polozajUmatrici.x - 1, (int)this.polozajUmatrici.y].tipLoptice.GemColor == (GemColorEnum)boja)
				{
					nadjeno++;
				}
				if (this.polozajUmatrici.x - 2f >= 0f && (this._root_.glavnaMatrica[(int)this.polozajUmatrici.x - 2, (int)this.polozajUmatrici.y] != null && this._root_.glavnaMatrica[(int)this.polozajUmatrici.x - 2, (int)this.polozajUmatrici.y].tipLoptice.GemColor == (GemColorEnum)boja))
				{
					nadjeno++;
				}
			}
			if (this.polozajUmatrici.x + 1f < this._root_.brojKolona)
			{
				if (this._root_.glavnaMatrica[(int)this.polozajUmatrici.x + 1, (int)this.polozajUmatrici.y] != null && this._root_.glavnaMatrica[(int)this.polozajUmatrici.x + 1, (int)this.polozajUmatrici.y].tipLoptice.GemColor == (GemColorEnum)boja)
				{
					nadjeno++;
				}
				if (this.polozajUmatrici.x + 2f < this._root_.brojKolona && (this._root_.glavnaMatrica[(int)this.polozajUmatrici.x + 2, (int)this.polozajUmatrici.y] != null && this._root_.glavnaMatrica[(int)this.polozajUmatrici.x + 2, (int)this.polozajUmatrici.y].tipLoptice.GemColor == (GemColorEnum)boja))
				{
					nadjeno++;
				}
			}
			if (this.polozajUmatrici.y - 1f >= 0f)
			{
				if (this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y - 1] != null && this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y - 1].tipLoptice.GemColor == (GemColorEnum)boja)
				{
					nadjeno++;
				}
				if (this.polozajUmatrici.y - 2f >= 0f && (this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y - 2] != null && this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y - 2].tipLoptice.GemColor == (GemColorEnum)boja))
				{
					nadjeno++;
				}
			}
			if (this.polozajUmatrici.y + 1f < this._root_.brojVrsta)
			{
				if (this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y + 1] != null && this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y + 1].tipLoptice.GemColor == (GemColorEnum)boja)
				{
					nadjeno++;
				}
				if (this.polozajUmatrici.y + 2f < this._root_.brojVrsta && this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y + 2] != null && this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y + 2].tipLoptice.GemColor == (GemColorEnum)boja)
				{
					nadjeno++;
				}
			}
		}
		while (nadjeno >= 2);
		// Plays animaCellChameleon on the first child, then applies the colour through SetColor,
		// which also swaps the colour sprite.
		this.myTransform.GetChild(0).animation.Play("animaCellChameleon");
		this.SetColor((GemColorEnum)boja);
		yield break;
	}

	/// <summary>
	/// Climbs a rocket by v rows by swapping it with the cell above. Reaching or passing the top
	/// row ends the game through EndGameRocket: with brojVrsta 9, a rocket at y 8 with v 1 gives 9
	/// &gt;= 9. Within three rows of the top, weixian-tishi plays, so on a 9-row board y 6 and
	/// above play it. Dead or DeadMoveThrough above ends the game, and Contagious or
	/// FrozenContagious above converts the rocket. A rocket, a stone, an empty slot or a marked
	/// cell above blocks the climb for this move.
	/// </summary>
	private IEnumerator ClimbUp(int v)
	{
		base.animation.Stop();
		base.animation.Play("animaCellRocketJump");
		// weixian-tishi must exist under the first child's first child, which is where OfarbajSe
		// and SwitchToRocket attach the rocket prefab.
		ParticleSystem particle = base.transform.GetChild(0).GetChild(0).transform.Find("weixian-tishi").particleSystem;
		if (this.polozajUmatrici.y + (float)v >= this._root_.brojVrsta)
		{
			base.StartCoroutine("EndGameRocket");
			yield break;
		}
		if (this.polozajUmatrici.y + 3f >= this._root_.brojVrsta)
		{
			particle.Play();
		}
		else
		{
			particle.Stop();
		}
		GemScript tempSelekcija = this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y + v];
		if (tempSelekcija == null || tempSelekcija.markedForDestroy)
		{
			yield break;
		}
		if (tempSelekcija.tipLoptice.gemType == GemTypeEnum.Dead)
		{
			base.StartCoroutine("EndGameRocket");
			yield break;
		}
		if (tempSelekcija.tipLoptice.gemType == GemTypeEnum.Contagious)
		{
			this.switchToContagiuos();
			yield break;
		}
		if (tempSelekcija.tipLoptice.gemType == GemTypeEnum.FrozenContagious)
		{
			this.switchToContagiuos();
			yield break;
		}
		if (tempSelekcija.tipLoptice.gemType == GemTypeEnum.DeadMoveThrough)
		{
			base.StartCoroutine("EndGameRocket");
			yield break;
		}
		if (tempSelekcija.tipLoptice.gemType == GemTypeEnum.Rocket || tempSelekcija.tipLoptice.IsStone())
		{
			yield break;
		}
		// While the cell above is still moving, the rocket waits, replaying animaCellRocketJump
		// every frame.
		while (this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y + v].krecemSe)
		{
			yield return null;
			base.animation.Stop();
			base.animation.Play("animaCellRocketJump");
			yield return null;
			base.animation.Stop();
			base.animation.Play("animaCellRocketJump");
		}
		// The slot above can become a stone while the rocket waits. In that case the GemScript in
		// that slot is destroyed instead of being swapped, and proveriLance is raised.
		if (this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y + v].tipLoptice.IsStone())
		{
			UnityEngine.Object.Destroy(this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y + v]);
			this._root_.proveriLance = true;
			yield break;
		}
		// The swap gives each cell a one-point Path to the other's slot. kojiSmer (0, -1) sends
		// the upper cell down, and its negation (0, 1) sends the rocket up, both at brzinaRokade.
		// Both join brojLopticaKojeSeKrecu, and Update removes each one when its Path ends.
		Vector2 kojiSmer = new Vector2(0f, -1f);
		tempSelekcija = this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y + v];
		tempSelekcija.brzinaKretanja = InGameManager.brzinaRokade;
		this.brzinaKretanja = InGameManager.brzinaRokade;
		this.Path = new Vector2[]
		{
			new Vector2(tempSelekcija.polozajUmatrici.x, tempSelekcija.polozajUmatrici.y)
		};
		this.krecemSe = true;
		tempSelekcija.krecemSe = true;
		tempSelekcija.Path = new Vector2[]
		{
			new Vector2(this.polozajUmatrici.x, this.polozajUmatrici.y)
		};
		// Targets are swapped too. Update writes each cell into glavnaMatrica at its target when
		// its Path ends, which is how the grid array learns about the swap.
		this.targetPolozajUmatrici = tempSelekcija.polozajUmatrici;
		tempSelekcija.targetPolozajUmatrici = this.polozajUmatrici;
		this.smerKretanja = -kojiSmer;
		tempSelekcija.smerKretanja = kojiSmer;
		InGameManager.brojLopticaKojeSeKrecu.Add(this);
		InGameManager.brojLopticaKojeSeKrecu.Add(tempSelekcija);
		this._root_.proveriLance = true;
		yield break;
	}

	/// <summary>
	/// Losing sequence for a KillerBomb countdown. It waits until potezDozvoljen is set again, and
	/// stops early if endOfGame or markedForDestroy is set. It then plays the bomb and
	/// soundgameover sounds and switches girl_act to a one-shot zhahei animation. After two seconds
	/// it empties this cell's grid slot, destroys the cell and starts AnimiranjeKrajaFail.
	/// </summary>
	private IEnumerator EndGame()
	{
		yield return 0.1f;
		while (!InGameManager.potezDozvoljen)
		{
			yield return null;
			yield return null;
		}
		if (InGameManager.endOfGame || this.markedForDestroy)
		{
			yield break;
		}
		if (SoundManager.soundOn)
		{
			this._root_.soundDestroyBomb.audio.Play();
			GameObject.Find("soundgameover").audio.Play();
		}
		this._root_.girl_act.loop = false;
		this._root_.girl_act.AnimationName = "zhahei";
		this._root_.girl_act.Reset();
		yield return new WaitForSeconds(2f);
		// The slot is cleared before Destroy so grid readers stop seeing this cell. Destroy takes
		// effect at the end of the frame, which is why markedForDestroy can still be written
		// afterwards.
		this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y] = null;
		UnityEngine.Object.Destroy(base.gameObject);
		this.markedForDestroy = true;
		this._root_.AnimiranjeKrajaFail();
		yield break;
	}

	/// <summary>
	/// Same sequence for a rocket that reaches the top or hits a dead cell, without the
	/// soundgameover sound and with endRocketGame raised. The outcome depends on the level type:
	/// AnimiranjeKrajaPobeda in ActivityRocket, AnimiranjeKrajaFail elsewhere.
	/// </summary>
	private IEnumerator EndGameRocket()
	{
		yield return 0.1f;
		while (!InGameManager.potezDozvoljen)
		{
			yield return null;
			yield return null;
		}
		if (InGameManager.endOfGame || this.markedForDestroy)
		{
			yield break;
		}
		if (SoundManager.soundOn)
		{
			this._root_.soundDestroyBomb.audio.Play();
		}
		this._root_.endRocketGame = true;
		this._root_.girl_act.loop = false;
		this._root_.girl_act.AnimationName = "zhahei";
		this._root_.girl_act.Reset();
		yield return new WaitForSeconds(2f);
		this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y] = null;
		UnityEngine.Object.Destroy(base.gameObject);
		this.markedForDestroy = true;
		if (this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.AnimiranjeKrajaPobeda();
		}
		else
		{
			this._root_.AnimiranjeKrajaFail();
		}
		yield break;
	}

	/// <summary>
	/// Glides the cell to the fixed local point (4, 13, 0) at 1000 units per second, about 14 slots
	/// of 70 units. The exact equality test ends the loop, because MoveTowards returns the target
	/// itself once the remaining distance fits in one step.
	/// </summary>
	private IEnumerator SavedMoved()
	{
		Vector3 poz = new Vector3(4f, 13f, 0f);
		yield return null;
		while (this.myTransform.localPosition != poz)
		{
			this.myTransform.localPosition = Vector3.MoveTowards(this.myTransform.localPosition, poz, 1000f * Time.deltaTime);
			yield return new WaitForSeconds(0.001f);
		}
		yield break;
	}

	/// <summary>
	/// Returns a shuffled cell to the slot at column × 70 + brojLRSym and row × 70 + brojUDSym.
	/// That target is computed once from targetPolozajUmatrici, so targetPolozajUmatrici must be
	/// set before MoveBack. The cell leaves brojLopticaKojeSeKrecu only on arrival.
	/// </summary>
	private IEnumerator ShuffleMoveBack()
	{
		Vector3 novpolozaj = new Vector3(this.targetPolozajUmatrici.x * (float)GemScript.cellWidth + this._root_.brojLRSym, this.targetPolozajUmatrici.y * (float)GemScript.cellWidth + this._root_.brojUDSym, 0f);
		yield return null;
		while (this.myTransform.localPosition != novpolozaj)
		{
			this.myTransform.localPosition = Vector3.MoveTowards(this.myTransform.localPosition, novpolozaj, 1000f * Time.deltaTime);
			yield return new WaitForSeconds(0.001f);
		}
		InGameManager.brojLopticaKojeSeKrecu.Remove(this);
		yield break;
	}

	/// <summary>
	/// Jelly and Jelly2 cells return to z 0.1 instead of 0, the same z offset OfarbajSe gives them.
	/// </summary>
	private IEnumerator ShuffleMoveBackestart()
	{
		Vector3 novpolozaj;
		if (this.tipLoptice.GemType != GemTypeEnum.Jelly && this.tipLoptice.GemType != GemTypeEnum.Jelly2)
		{
			novpolozaj = new Vector3(this.targetPolozajUmatrici.x * 70f + this._root_.brojLRSym, this.targetPolozajUmatrici.y * 70f + this._root_.brojUDSym, 0f);
		}
		else
		{
			novpolozaj = new Vector3(this.targetPolozajUmatrici.x * 70f + this._root_.brojLRSym, this.targetPolozajUmatrici.y * 70f + this._root_.brojUDSym, 0.1f);
		}
		yield return null;
		while (this.myTransform.localPosition != novpolozaj)
		{
			this.myTransform.localPosition = Vector3.MoveTowards(this.myTransform.localPosition, novpolozaj, 1000f * Time.deltaTime);
			yield return new WaitForSeconds(0.001f);
		}
		yield break;
	}

	/// <summary>
	/// Restart fly-out at 2000 units per second, twice the MoveOut speed. The first cell to start
	/// plays heidong and darkens sprite_ditu to 0.2 grey. The check repeats every frame, so heidong
	/// restarts if it ends before every cell arrives. The cell is destroyed when it reaches
	/// pozitionOutside.
	/// </summary>
	private IEnumerator ShuffleMoveOutRestart()
	{
		if (!this.effectHeidong.isPlaying)
		{
			this._root_.sprite_ditu.color = new Color(0.2f, 0.2f, 0.2f, 1f);
			this.effectHeidong.Play();
		}
		// Staggers departures by slot: row / 20 plus the distance from column 4 divided by 40, in
		// seconds. Slot (2, 6) waits 0.3 + 0.05 = 0.35 s, and slot (4, 0) leaves at once.
		yield return new WaitForSeconds(this.targetPolozajUmatrici.y / 20f + Mathf.Abs(4f - this.targetPolozajUmatrici.x) / 40f);
		while (true)
		{
			if (!this.effectHeidong.isPlaying)
			{
				this._root_.sprite_ditu.color = new Color(0.2f, 0.2f, 0.2f, 1f);
				this.effectHeidong.Play();
			}
			if (this.myTransform.localPosition == this.pozitionOutside)
			{
				break;
			}
			this.myTransform.localPosition = Vector3.MoveTowards(this.myTransform.localPosition, this.pozitionOutside, 2000f * Time.deltaTime);
			yield return new WaitForSeconds(0.001f);
		}
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	/// <summary>
	/// Same staggered fly-out at 1000 units per second. The coroutine simply ends at
	/// pozitionOutside, and the cell waits there until MoveBack brings it back.
	/// </summary>
	private IEnumerator ShuffleMoveOut()
	{
		if (!this.effectHeidong.isPlaying)
		{
			this._root_.sprite_ditu.color = new Color(0.2f, 0.2f, 0.2f, 1f);
			this.effectHeidong.Play();
		}
		yield return new WaitForSeconds(this.targetPolozajUmatrici.y / 20f + Mathf.Abs(4f - this.targetPolozajUmatrici.x) / 40f);
		while (true)
		{
			if (!this.effectHeidong.isPlaying)
			{
				this._root_.sprite_ditu.color = new Color(0.2f, 0.2f, 0.2f, 1f);
				this.effectHeidong.Play();
			}
			if (this.myTransform.localPosition == this.pozitionOutside)
			{
				break;
			}
			this.myTransform.localPosition = Vector3.MoveTowards(this.myTransform.localPosition, this.pozitionOutside, 1000f * Time.deltaTime);
			yield return new WaitForSeconds(0.001f);
		}
		yield break;
	}

	/// <summary>
	/// Second stage of a bomb, started by Update when a bomb with bombCounter 0 lands. The bomb
	/// leaves brojLopticaKojeSeKrecu and waits until the list is empty. It then rejoins with
	/// krecemSe and lanacUspesan set and redniBrojUlancu 0, so Update's removal branch fires once
	/// brojacPredEksploziju exceeds 10. With bombCounter now 0, that branch destroys it. killBomb,
	/// set on landing, is cleared here.
	/// </summary>
	private IEnumerator WaitToBomb()
	{
		InGameManager.brojLopticaKojeSeKrecu.Remove(this);
		while (InGameManager.brojLopticaKojeSeKrecu.Count != 0)
		{
			yield return null;
			yield return null;
		}
		this.lanacUspesan = true;
		this.krecemSe = true;
		this.redniBrojUlancu = 0;
		this.vecProverena = true;
		InGameManager.brojLopticaKojeSeKrecu.Add(this);
		this._root_.proveriRupe = true;
		InGameManager.killBomb = false;
		this.destroyBombAgain = false;
		UnityEngine.Debug.Log("Revert2222!!!");
		yield break;
	}

	/// <summary>
	/// Flies a Prize cell to its reward and grants it. A prize of 8 flies to lunzituowei and adds
	/// five to secondsSoFar. Any other prize looks for the item slot whose prop type equals it,
	/// falling back to slot 2. Slot index maps to a column: 0 → 0.5, 1 → 2.5, 3 → 5.5, 4 → 7.5,
	/// others → 4. That column times 70 at y -70 is the target, so slot 3 flies to (385, -70). On
	/// arrival AddItem(true, 1) runs on that slot and the cell is destroyed.
	/// </summary>
	private IEnumerator DeadMove()
	{
		if (this.tipLoptice.GemType != GemTypeEnum.Prize)
		{
			yield return false;
		}
		// Colour and ice sprites are blanked, so only the type sprite, which SetType set to the
		// prize icon, remains visible in flight.
		this.sprtRenderer[0].spriteName = string.Empty;
		this.sprtRenderer[2].spriteName = string.Empty;
		Vector3 TargetPos = new Vector3(280f, -70f, this.myTransform.localPosition.z);
		int PropIdx = 2;
		if (this.prize == 8)
		{
			TargetPos = this.lunzituowei;
		}
		else
		{
			for (int j = 0; j < elSingleton<Player>.Instance.SelectItemMaxCount; j++)
			{
				if ((int)this._root_.m_ItemTools[j].GetPropType() == this.prize)
				{
					PropIdx = j;
					break;
				}
			}
			float x = 4f;
			switch (PropIdx)
			{
			case 0:
				x = 0.5f;
				break;
			case 1:
				x = 2.5f;
				break;
			case 3:
				x = 5.5f;
				break;
			case 4:
				x = 7.5f;
				break;
			default:
				x = 4f;
				break;
			}
			TargetPos = new Vector3(x * 70f, -70f, this.myTransform.localPosition.z);
		}
		while (TargetPos != this.myTransform.localPosition)
		{
			this.myTransform.localPosition = Vector3.MoveTowards(this.myTransform.localPosition, TargetPos, 1000f * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		if (this.prize == 8)
		{
			InGameManager.secondsSoFar += 5;
		}
		else
		{
			this._root_.m_ItemTools[PropIdx].AddItem(true, 1);
		}
		UnityEngine.Object.Destroy(base.gameObject);
		yield return false;
		yield break;
	}

	/// <summary>
	/// Per-frame logic with two exclusive modes, both requiring canDrop and krecemSe. While
	/// lanacUspesan is false the cell moves toward its target; once it is set, the cell counts
	/// frames toward its removal effect. polozajUmatrici holds float grid coordinates and is
	/// converted to local pixels each frame. IsBack or the manager's NAllowGemDes skips everything,
	/// including the end-of-game sweep at the bottom.
	/// </summary>
	private void Update()
	{
		if (this.IsBack)
		{
			return;
		}
		if (this._root_.NAllowGemDes)
		{
			return;
		}
		// moveEnd is static, so one flag clears dontDestroyThisTurn on every cell that updates
		// while it is set.
		if (GemScript.moveEnd)
		{
			this.dontDestroyThisTurn = false;
		}
		if (this.canDrop && this.krecemSe && !this.lanacUspesan)
		{
			// Any cell in motion resets the manager's CheckNullNum and previousLoptice every
			// frame.
			this._root_.CheckNullNum = 0;
			this._root_.previousLoptice = 0f;
			bool flag = false;
			// A null or empty Path selects straight-line movement; any waypoints select the path
			// branch below.
			if (this.Path == null)
			{
				flag = true;
			}
			else if (this.Path.Length == 0)
			{
				flag = true;
			}
			if (flag)
			{
				// Straight move: position advances by speed × deltaTime along smerKretanja. The
				// stop test multiplies both sides by the direction, so one comparison covers
				// either sign. Falling with (0, -1) from y 5 toward y 2 compares -y >= -2, which
				// is true once y <= 2. An axis with direction 0 compares 0 >= 0 and always passes.
				this.polozajUmatrici += this.brzinaKretanja * Time.deltaTime * this.smerKretanja;
				if (this.polozajUmatrici.x * this.smerKretanja.x >= this.targetPolozajUmatrici.x * this.smerKretanja.x && this.polozajUmatrici.y * this.smerKretanja.y >= this.targetPolozajUmatrici.y * this.smerKretanja.y)
				{
					this.krecemSe = false;
					this.currentPointOnPath = 0;
					// Snapping to the exact target discards the overshoot, so integer casts of
					// polozajUmatrici index the right slot. This branch does not write
					// glavnaMatrica; only the path branch does.
					this.polozajUmatrici = this.targetPolozajUmatrici;
					// A bomb whose bombCounter is 0 stays in brojLopticaKojeSeKrecu here;
					// WaitToBomb takes it out and puts it back for its final blast.
					if (this.tipLoptice.GemType == GemTypeEnum.Bomb && this.bombCounter == 0)
					{
						this.vecProverena = true;
						InGameManager.killBomb = true;
						base.StartCoroutine("WaitToBomb");
					}
					else
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					this.smerKretanja = new Vector2(0f, this.smerKretanja.y);
				}
				this.myTransform.localPosition = new Vector3(this.polozajUmatrici.x * (float)GemScript.cellWidth + this._root_.brojLRSym, this.polozajUmatrici.y * (float)GemScript.cellWidth + this._root_.brojUDSym, 0f);
				// A DropDown cell that comes to rest with its local y within 0.01 of
				// bringDownEndPos × 70 for its column is handed to BringDownStuff. Its slot is
				// then emptied and the cell destroyed.
				if (this.tipLoptice.GemType == GemTypeEnum.DropDown && !this.krecemSe)
				{
					float num = this._root_.bringDownEndPos[(int)this.polozajUmatrici.x] * (float)GemScript.cellWidth;
					Vector3 vector;
					vector = this.myTransform.localPosition;
					if (Mathf.Abs(num - vector.y) < 0.01f)
					{
						this._root_.glavnaMatrica[(int)this.targetPolozajUmatrici.x, (int)this.targetPolozajUmatrici.y] = null;
						this.krecemSe = false;
						this._root_.BringDownStuff(this);
						UnityEngine.Object.Destroy(base.gameObject);
						this.markedForDestroy = true;
					}
				}
			}
			else
			{
				// Transfer jump in path mode, taken when the cell stands on a slot whose
				// transferBeginPos is not -1. If the current or next waypoint is a slot whose
				// transferEndPos is not -1, or the waypoint is more than two cells away on an
				// axis, the cell is placed on the waypoint at once. Its direction is also zeroed.
				// A zero direction passes the arrival test below immediately, so the next waypoint
				// is taken in the same frame.
				if (this.currentPointOnPath < this.Path.Length && this.polozajUmatrici.x >= 0f && this.polozajUmatrici.x < (float)this._root_.brojKolona && this.polozajUmatrici.y >= 0f && this.polozajUmatrici.y < (float)this._root_.brojVrsta && this._root_.transferBeginPos[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y] != -1)
				{
					if (((int)this.Path[this.currentPointOnPath].x >= 0 && (int)this.Path[this.currentPointOnPath].x < this._root_.brojKolona && (int)this.Path[this.currentPointOnPath].y >= 0 && (int)this.Path[this.currentPointOnPath].y < this._root_.brojVrsta && this._root_.transferEndPos[(int)this.Path[this.currentPointOnPath].x, (int)this.Path[this.currentPointOnPath].y] != -1) || (this.currentPointOnPath + 1 < this.Path.Length && (int)this.Path[this.currentPointOnPath + 1].x >= 0 && (int)this.Path[this.currentPointOnPath + 1].x < this._root_.brojKolona && (int)this.Path[this.currentPointOnPath + 1].y >= 0 && (int)this.Path[this.currentPointOnPath + 1].y < this._root_.brojVrsta && this._root_.transferEndPos[(int)this.Path[this.currentPointOnPath + 1].x, (int)this.Path[this.currentPointOnPath + 1].y] != -1) || Mathf.Abs(this.polozajUmatrici.x - (float)((int)this.Path[this.currentPointOnPath].x)) > 2f || Mathf.Abs(this.polozajUmatrici.y - this.Path[this.currentPointOnPath].y) > 2f)
					{
						this.polozajUmatrici.x = this.Path[this.currentPointOnPath].x;
						this.polozajUmatrici.y = this.Path[this.currentPointOnPath].y;
						this.smerKretanja.x = 0f;
						this.smerKretanja.y = 0f;
					}
				}
				// Normal path step; arrival at the current waypoint uses the same direction-signed
				// comparison as the straight move.
				this.polozajUmatrici += this.brzinaKretanja * Time.deltaTime * this.smerKretanja;
				if (this.polozajUmatrici.x * this.smerKretanja.x >= this.Path[this.currentPointOnPath].x * this.smerKretanja.x && this.polozajUmatrici.y * this.smerKretanja.y >= this.Path[this.currentPointOnPath].y * this.smerKretanja.y)
				{
					// The direction to the next waypoint comes from rounded coordinates, one unit
					// per axis. From (2, 5) to (3, 4) it becomes (1, -1), and an axis that already
					// matches stays 0.
					if (this.Path.Length > ++this.currentPointOnPath)
					{
						this.smerKretanja = new Vector2(0f, 0f);
						if (Mathf.RoundToInt(this.Path[this.currentPointOnPath].x) > Mathf.RoundToInt(this.polozajUmatrici.x))
						{
							this.smerKretanja.x = 1f;
						}
						else if (Mathf.RoundToInt(this.Path[this.currentPointOnPath].x) < Mathf.RoundToInt(this.polozajUmatrici.x))
						{
							this.smerKretanja.x = -1f;
						}
						if (Mathf.RoundToInt(this.Path[this.currentPointOnPath].y) > Mathf.RoundToInt(this.polozajUmatrici.y))
						{
							this.smerKretanja.y = 1f;
						}
						else if (Mathf.RoundToInt(this.Path[this.currentPointOnPath].y) < Mathf.RoundToInt(this.polozajUmatrici.y))
						{
							this.smerKretanja.y = -1f;
						}
					}
					else
					{
						// Landing bounce. Random.Range with ints excludes the upper bound, so it
						// yields 1 to 9: the first clip plays 4 times in 9, and the 02 clip plays
						// the other 5.
						if (this.animaCellPop != null)
						{
							int num2 = UnityEngine.Random.Range(1, 10);
							if (num2 <= 4)
							{
								this.animaCellPop.Play("animaCellPop");
								this.animaCellObj.Play("animaCellPop");
							}
							else
							{
								this.animaCellPop.Play("animaCellPop02");
								this.animaCellObj.Play("animaCellPop02");
							}
						}
						this.krecemSe = false;
						this.currentPointOnPath = 0;
						// At the end of the path the cell snaps to targetPolozajUmatrici and
						// writes itself into glavnaMatrica there.
						this.polozajUmatrici = this.targetPolozajUmatrici;
						this._root_.glavnaMatrica[(int)this.targetPolozajUmatrici.x, (int)this.targetPolozajUmatrici.y] = this;
						if (this.tipLoptice.GemType == GemTypeEnum.Bomb && this.bombCounter == 0)
						{
							this.vecProverena = true;
							InGameManager.killBomb = true;
							base.StartCoroutine("WaitToBomb");
						}
						else
						{
							InGameManager.brojLopticaKojeSeKrecu.Remove(this);
						}
					}
				}
				this.myTransform.localPosition = new Vector3(this.polozajUmatrici.x * (float)GemScript.cellWidth + this._root_.brojLRSym, this.polozajUmatrici.y * (float)GemScript.cellWidth + this._root_.brojUDSym, 0f);
				if (this.tipLoptice.GemType == GemTypeEnum.DropDown && !this.krecemSe && Mathf.Abs(this._root_.bringDownEndPos[(int)this.polozajUmatrici.x] * (float)GemScript.cellWidth - this.myTransform.localPosition.y) < 0.01f)
				{
					this._root_.glavnaMatrica[(int)this.targetPolozajUmatrici.x, (int)this.targetPolozajUmatrici.y] = null;
					this.krecemSe = false;
					this._root_.BringDownStuff(this);
					UnityEngine.Object.Destroy(base.gameObject);
					this.markedForDestroy = true;
				}
			}
		}
		else if (this.canDrop && this.krecemSe && this.lanacUspesan)
		{
			// Removal mode: brojacPredEksploziju counts frames. The visual stage starts after
			// redniBrojUlancu × brzinaNestajanjaSledeceg frames, and the actual removal follows
			// ten frames later. With redniBrojUlancu 2 and the default 3, shrinking begins on
			// frame 7 and removal on frame 17.
			this.brojacPredEksploziju++;
			if (this.brojacPredEksploziju > this.redniBrojUlancu * this.brzinaNestajanjaSledeceg)
			{
				// Shrink step: each frame moves the cell 0.1 along world z, takes 0.1 off x and y
				// scale and adds 0.1 to z scale. About ten frames take a unit-scale cell to zero
				// width. The bljesak particle spawns once per cell, guarded by onceDestroySpecial,
				// and not at all when ubijaCrna is set.
				if (this.tipLoptice.GemType == GemTypeEnum.MagicBreaker || this.tipLoptice.GemType == GemTypeEnum.Rocket || this.tipLoptice.GemType == GemTypeEnum.KillerBomb || (int)this.tipLoptice.GemType == 0 || this.tipLoptice.GemType == GemTypeEnum.SpecialSuper || this.tipLoptice.GemType == GemTypeEnum.Contagious || this.tipLoptice.GemType == GemTypeEnum.Chameleon || this.tipLoptice.GemType == GemTypeEnum.FrozenContagious)
				{
					if (!this.onceDestroySpecial)
					{
						if (!this.ubijaCrna)
						{
							GameObject gameObject = UnityEngine.Object.Instantiate(this._root_.bljesak, this.myTransform.localPosition, Quaternion.identity) as GameObject;
							gameObject.transform.parent = GameObject.Find("Grid").transform;
							gameObject.transform.localPosition = this.myTransform.localPosition;
							gameObject.particleSystem.Play();
							UnityEngine.Object.Destroy(gameObject, 1.5f);
						}
						this.onceDestroySpecial = true;
					}
					this.myTransform.position += new Vector3(0f, 0f, 0.1f);
					this.myTransform.localScale -= new Vector3(0.1f, 0.1f, -0.1f);
				}
				// A bomb with bombCounter 1 does not shrink, because it stays on the board after
				// its first blast.
				if (this.tipLoptice.GemType == GemTypeEnum.Bomb && this.bombCounter != 1)
				{
					this.myTransform.position += new Vector3(0f, 0f, 0.1f);
					this.myTransform.localScale -= new Vector3(0.1f, 0.1f, -0.1f);
				}
				if (this.tipLoptice.GemType == GemTypeEnum.Prize && !this.onceDestroySpecial)
				{
					if (!this.ubijaCrna)
					{
						GameObject gameObject2 = UnityEngine.Object.Instantiate(this._root_.bljesak, this.myTransform.localPosition, Quaternion.identity) as GameObject;
						gameObject2.transform.parent = GameObject.Find("Grid").transform;
						gameObject2.transform.localPosition = this.myTransform.localPosition;
						gameObject2.particleSystem.Play();
						UnityEngine.Object.Destroy(gameObject2, 1.5f);
					}
					this.onceDestroySpecial = true;
				}
				if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal)
				{
					this.myTransform.position += new Vector3(0f, 0f, 0.1f);
					this.myTransform.localScale -= new Vector3(0.1f, 0.1f, -0.1f);
					if (!this.onceDestroySpecial)
					{
						if (!this.ubijaCrna)
						{
							GameObject gameObject3 = UnityEngine.Object.Instantiate(this._root_.bljesak, this.myTransform.localPosition, Quaternion.identity) as GameObject;
							gameObject3.transform.parent = GameObject.Find("Grid").transform;
							gameObject3.transform.localPosition = this.myTransform.localPosition;
							gameObject3.particleSystem.Play();
							UnityEngine.Object.Destroy(gameObject3, 1.5f);
						}
						this.onceDestroySpecial = true;
					}
				}
				if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical)
				{
					this.myTransform.position += new Vector3(0f, 0f, 0.1f);
					this.myTransform.localScale -= new Vector3(0.1f, 0.1f, -0.1f);
					if (!this.onceDestroySpecial)
					{
						if (!this.ubijaCrna)
						{
							GameObject gameObject4 = UnityEngine.Object.Instantiate(this._root_.bljesak, this.myTransform.localPosition, Quaternion.identity) as GameObject;
							gameObject4.transform.parent = GameObject.Find("Grid").transform;
							gameObject4.transform.localPosition = this.myTransform.localPosition;
							gameObject4.particleSystem.Play();
							UnityEngine.Object.Destroy(gameObject4, 1.5f);
						}
						this.onceDestroySpecial = true;
					}
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
				{
					this.myTransform.position += new Vector3(0f, 0f, 0.1f);
					this.myTransform.localScale -= new Vector3(0.1f, 0.1f, -0.1f);
					if (!this.onceDestroySpecial)
					{
						if (!this.ubijaCrna)
						{
							GameObject gameObject5 = UnityEngine.Object.Instantiate(this._root_.bljesak, this.myTransform.localPosition, Quaternion.identity) as GameObject;
							gameObject5.transform.parent = GameObject.Find("Grid").transform;
							gameObject5.transform.localPosition = this.myTransform.localPosition;
							gameObject5.particleSystem.Play();
							UnityEngine.Object.Destroy(gameObject5, 1.5f);
						}
						this.onceDestroySpecial = true;
					}
				}
			}
			// Removal stage. Each type branch below leaves brojLopticaKojeSeKrecu unless already
			// marked, then triggers its own effects. Many branches also call NotifyNeighbours
			// unless dontNotifyNeighbours is set. They also report to the level: BreakJelly on
			// jelly levels, and CollectStuff or CollectStuff2 on collect, rocket and activity
			// levels.
			if (this.brojacPredEksploziju > this.brzinaNestajanjaSledeceg * this.redniBrojUlancu + 10)
			{
				// Type value 0 is removed outright after notifying neighbours, updating the level
				// goal and collecting energy.
				if ((int)this.tipLoptice.GemType == 0)
				{
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					if (!this.dontNotifyNeighbours)
					{
						this._root_.NotifyNeighbours(this.polozajUmatrici);
					}
					if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
					{
						this._root_.BreakJelly(this.polozajUmatrici);
					}
					else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket || this._root_.tipNivoa == GameTypes.ActivityStepByStep)
					{
						this._root_.CollectStuff(this);
					}
					this._root_.CollectEnergy(this);
					UnityEngine.Object.Destroy(base.gameObject);
					this.markedForDestroy = true;
				}
				if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
				{
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					if (!this.dontNotifyNeighbours)
					{
						this._root_.NotifyNeighbours(this.polozajUmatrici);
					}
					if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
					{
						this._root_.BreakJelly(this.polozajUmatrici);
					}
					else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket || this._root_.tipNivoa == GameTypes.ActivityStepByStep)
					{
						this._root_.CollectStuff(this);
					}
					this._root_.CollectEnergy(this);
					// Handlers are removed before Destroy, so the static end-of-move events no
					// longer reach a destroyed cell.
					InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
					UnityEngine.Object.Destroy(base.gameObject);
					this.markedForDestroy = true;
				}
				if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
				{
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					if (!this.dontNotifyNeighbours)
					{
						this._root_.NotifyNeighbours(this.polozajUmatrici);
					}
					if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
					{
						this._root_.BreakJelly(this.polozajUmatrici);
					}
					else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket || this._root_.tipNivoa == GameTypes.ActivityStepByStep)
					{
						this._root_.CollectStuff(this);
					}
					this._root_.CollectEnergy(this);
					InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
					UnityEngine.Object.Destroy(base.gameObject);
					this.markedForDestroy = true;
				}
				if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
				{
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					if (!this.dontNotifyNeighbours)
					{
						this._root_.NotifyNeighbours(this.polozajUmatrici);
					}
					if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
					{
						this._root_.BreakJelly(this.polozajUmatrici);
					}
					else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket || this._root_.tipNivoa == GameTypes.ActivityStepByStep)
					{
						this._root_.CollectStuff(this);
					}
					this._root_.CollectEnergy(this);
					// A KillerBomb removed here also lowers bombOnScreen and adds 3000 to the
					// manager's killbombpoints.
					InGameManager.EndOfMove -= this.KrajPoteza;
					this._root_.bombOnScreen--;
					this._root_.killbombpoints += 3000;
					UnityEngine.Object.Destroy(base.gameObject);
					this.markedForDestroy = true;
				}
				if (this.tipLoptice.GemType == GemTypeEnum.MagicBreaker)
				{
					InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					UnityEngine.Object.Destroy(base.gameObject);
					this.markedForDestroy = true;
				}
				if (this.tipLoptice.GemType == GemTypeEnum.Stone)
				{
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					UnityEngine.Object.Destroy(base.gameObject);
					this.markedForDestroy = true;
				}
				if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal)
				{
					// Striped cells fire their line through the manager with (position, 1, false,
					// 1.5f) before their own removal.
					this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns)
					{
						this._root_.CollectStuff(this);
					}
					if (!this.dontNotifyNeighbours)
					{
						this._root_.NotifyNeighbours(this.polozajUmatrici);
					}
					if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
					{
						this._root_.BreakJelly(this.polozajUmatrici);
					}
					this._root_.CollectEnergy(this);
					this.markedForDestroy = true;
					UnityEngine.Object.Destroy(base.gameObject);
				}
				if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical)
				{
					this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns)
					{
						this._root_.CollectStuff(this);
					}
					if (!this.dontNotifyNeighbours)
					{
						this._root_.NotifyNeighbours(this.polozajUmatrici);
					}
					if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
					{
						this._root_.BreakJelly(this.polozajUmatrici);
					}
					this._root_.CollectEnergy(this);
					this.markedForDestroy = true;
					UnityEngine.Object.Destroy(base.gameObject);
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
				{
					// A cross fires both lines at once. Here Destroy runs before the goal and
					// neighbour calls, which still read polozajUmatrici because Destroy waits
					// until the end of the frame.
					this._root_.DestroyHorizontalAndVertical(this.polozajUmatrici, 1);
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					this._root_.CollectEnergy(this);
					this.markedForDestroy = true;
					UnityEngine.Object.Destroy(base.gameObject);
					if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns)
					{
						this._root_.CollectStuff(this);
					}
					if (!this.dontNotifyNeighbours)
					{
						this._root_.NotifyNeighbours(this.polozajUmatrici);
					}
					if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
					{
						this._root_.BreakJelly(this.polozajUmatrici);
					}
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
				{
					// UnFreeze turns FrozenHorizontal into SpecialHorizontal and FrozenVertical
					// into SpecialVertical. krecemSe and lanacUspesan stay set, so on the next
					// frame the now-striped cell reaches its striped branch above and fires its
					// line.
					this.UnFreeze();
				}
				if (this.tipLoptice.GemType == GemTypeEnum.Bomb)
				{
					// First blast of a Bomb outside ActivityStepByStep: DestroyBomb with last
					// argument true, bombCounter 1 → 0, and the removal flags cleared so the bomb
					// stays on the board. When it next lands, Update starts WaitToBomb, which
					// brings it back here with bombCounter 0 for the final blast in the else
					// branch. In ActivityStepByStep the bomb blasts once and is removed.
					if (this.bombCounter == 1 && this._root_.tipNivoa != GameTypes.ActivityStepByStep)
					{
						UnityEngine.Debug.Log("LOGLOG3 " + InGameManager.brojLopticaKojeSeKrecu);
						this._root_.DestroyBomb(this.polozajUmatrici, false, true);
						if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
						{
							this._root_.BreakJelly(this.polozajUmatrici);
						}
						else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
						{
							this._root_.CollectStuff2(this);
						}
						this.bombCounter--;
						if (!this.markedForDestroy)
						{
							InGameManager.brojLopticaKojeSeKrecu.Remove(this);
						}
						this.krecemSe = false;
						this.lanacUspesan = false;
						this.vecProverena = false;
						this.redniBrojUlancu = -1;
					}
					else
					{
						UnityEngine.Debug.Log("LOGLOG");
						this._root_.DestroyBomb(this.polozajUmatrici, false, false);
						if (!this.markedForDestroy)
						{
							InGameManager.brojLopticaKojeSeKrecu.Remove(this);
						}
						UnityEngine.Object.Destroy(base.gameObject);
						this.markedForDestroy = true;
					}
				}
				// Bomb2 and Bomb5 blast once: level update, their own manager blast, then removal.
				if (this.tipLoptice.GemType == GemTypeEnum.Bomb2)
				{
					if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
					{
						this._root_.BreakJelly(this.polozajUmatrici);
					}
					else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
					{
						this._root_.CollectStuff2(this);
					}
					this._root_.DestroyBomb2(this.polozajUmatrici);
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					UnityEngine.Object.Destroy(base.gameObject);
					this.markedForDestroy = true;
				}
				if (this.tipLoptice.GemType == GemTypeEnum.Bomb5)
				{
					if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
					{
						this._root_.BreakJelly(this.polozajUmatrici);
					}
					else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
					{
						this._root_.CollectStuff2(this);
					}
					this._root_.DestroyBomb5(this.polozajUmatrici);
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					UnityEngine.Object.Destroy(base.gameObject);
					this.markedForDestroy = true;
				}
				if (this.tipLoptice.GemType == GemTypeEnum.SpecialSuper)
				{
					// SpecialSuper lowers numberOfSpecial and calls EnableMake, reversing what
					// switchToSpecial and switchToSpecial2 do. Unless superRegularDestroy is set,
					// it also scores and triggers DestroySuper.
					this._root_.numberOfSpecial--;
					this._root_.EnableMake();
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					UnityEngine.Object.Destroy(base.gameObject);
					this.markedForDestroy = true;
					if (!this.superRegularDestroy)
					{
						this._root_.AddPoints(this.polozajUmatrici, this.pointValue, this.tipLoptice.VratiBoju(), false, false, true);
						this._root_.DestroySuper();
					}
					if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
					{
						this._root_.BreakJelly(this.polozajUmatrici);
					}
					else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime)
					{
						this._root_.CollectStuff(this);
					}
					if (!this.dontNotifyNeighbours)
					{
						this._root_.NotifyNeighbours(this.polozajUmatrici);
					}
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
				{
					// This branch and the ones after it, apart from Contagious, keep the cell
					// alive. They clear the removal flags, leave brojLopticaKojeSeKrecu, and turn
					// the cell into another type, so one hit peels one layer. FrozenKillerBomb
					// becomes KillerBomb, Frozen becomes Regular, FrozenVertical becomes
					// SpecialVertical, and Mystical is rerolled by UnMystical.
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					this.krecemSe = false;
					this.lanacUspesan = false;
					this.vecProverena = false;
					this.redniBrojUlancu = -1;
					this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
					this._root_.AnimatorControlerZaKamen();
					this.tipLoptice.GemType = GemTypeEnum.KillerBomb;
					this.SetColor(this.tipLoptice.GemColor);
					this.SetType(this.tipLoptice.GemType);
					GameObject expl = UnityEngine.Object.Instantiate(this._root_.breakIce.gameObject) as GameObject;
					expl.transform.parent = this._root_.localHolder.transform;
					expl.transform.localPosition = this.myTransform.localPosition;
					expl.particleSystem.Play();
					UnityEngine.Object.Destroy(expl, 1.5f);
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Frozen)
				{
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					this.krecemSe = false;
					this.lanacUspesan = false;
					this.vecProverena = false;
					this.redniBrojUlancu = -1;
					this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
					this._root_.AnimatorControlerZaKamen();
					this.tipLoptice.GemType = GemTypeEnum.Regular;
					GameObject expl2 = UnityEngine.Object.Instantiate(this._root_.breakIce.gameObject) as GameObject;
					expl2.transform.parent = this._root_.localHolder.transform;
					expl2.transform.localPosition = this.myTransform.localPosition;
					expl2.particleSystem.Play();
					UnityEngine.Object.Destroy(expl2, 1.5f);
					this.SetColor(this.tipLoptice.GemColor);
					this.SetType(this.tipLoptice.GemType);
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
				{
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					this.krecemSe = false;
					this.lanacUspesan = false;
					this.vecProverena = false;
					this.redniBrojUlancu = -1;
					this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
					this._root_.AnimatorControlerZaKamen();
					this.tipLoptice.GemType = GemTypeEnum.SpecialVertical;
					GameObject expl3 = UnityEngine.Object.Instantiate(this._root_.breakIce.gameObject) as GameObject;
					expl3.transform.parent = this._root_.localHolder.transform;
					expl3.transform.localPosition = this.myTransform.localPosition;
					expl3.particleSystem.Play();
					UnityEngine.Object.Destroy(expl3, 1.5f);
					this.SetColor(this.tipLoptice.GemColor);
					this.SetType(this.tipLoptice.GemType);
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
				{
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					this.krecemSe = false;
					this.lanacUspesan = false;
					this.vecProverena = false;
					this.redniBrojUlancu = -1;
					this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
					this._root_.AnimatorControlerZaKamen();
					this.tipLoptice.GemType = GemTypeEnum.FrozenHorizontal;
					GameObject expl4 = UnityEngine.Object.Instantiate(this._root_.breakIce.gameObject) as GameObject;
					expl4.transform.parent = this._root_.localHolder.transform;
					expl4.transform.localPosition = this.myTransform.localPosition;
					expl4.particleSystem.Play();
					UnityEngine.Object.Destroy(expl4, 1.5f);
					this.SetColor(this.tipLoptice.GemColor);
					this.SetType(this.tipLoptice.GemType);
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Mystical)
				{
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					this.krecemSe = false;
					this.lanacUspesan = false;
					this.vecProverena = false;
					this.redniBrojUlancu = -1;
					this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
					this._root_.AnimatorControlerZaKamen();
					this.UnMystical();
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Prize)
				{
					if (!this.markedForDestroy)
					{
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					// A Prize lowers PrizeCount, frees its grid slot immediately and leaves
					// through DeadMove, which destroys it after the flight.
					this._root_.PrizeCount--;
					this.krecemSe = false;
					this.lanacUspesan = false;
					this.vecProverena = false;
					this.redniBrojUlancu = -1;
					this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
					this._root_.AnimatorControlerZaKamen();
					this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y] = null;
					base.StartCoroutine(this.DeadMove());
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Contagious)
				{
					UnityEngine.Debug.Log("dsadasdasdas");
					if (!this.markedForDestroy)
					{
						UnityEngine.Debug.Log("dsadasdasdas" + base.transform.position);
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					// Contagious cells are removed here without NotifyNeighbours, level updates or
					// energy collection.
					this.krecemSe = false;
					this.lanacUspesan = false;
					this.vecProverena = false;
					this.redniBrojUlancu = -1;
					this.markedForDestroy = true;
					UnityEngine.Object.Destroy(base.gameObject);
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.FrozenContagious)
				{
					UnityEngine.Debug.Log("dsadasdasdas");
					if (!this.markedForDestroy)
					{
						UnityEngine.Debug.Log("dsadasdasdas" + base.transform.position);
						InGameManager.brojLopticaKojeSeKrecu.Remove(this);
					}
					this.krecemSe = false;
					this.lanacUspesan = false;
					this.vecProverena = false;
					this.redniBrojUlancu = -1;
					this.markedForDestroy = true;
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
		}
		// End-of-game sweep, run while endOfGame is set and the manager is neither shuffling nor
		// restarting. An idle cell checks every 51 frames whether glavnaMatrica at its position
		// still refers to it, and destroys itself if not. Jelly and Jelly2 cells are exempt.
		if (!this.krecemSe && !this._root_.shuffling && InGameManager.endOfGame && !this._root_.restarting)
		{
			if (this.waiter > 50)
			{
				this.waiter = 0;
				if (this.tipLoptice.GemType != GemTypeEnum.Jelly && this.tipLoptice.GemType != GemTypeEnum.Jelly2 && this._root_.glavnaMatrica[(int)this.polozajUmatrici.x, (int)this.polozajUmatrici.y] != this)
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			this.waiter++;
		}
	}

	/// <summary>
	/// Acts only on a Mystical cell. It lowers MySticalCount, stops animaCellRandom on the type
	/// sprite and resets that sprite's transform. It then calls OfarbajSe(int, int) with the cell's
	/// own colour and a type drawn evenly from the seven listed values. That call runs the drawn
	/// type's own setup in OfarbajSe as well.
	/// </summary>
	public void UnMystical()
	{
		if (this.tipLoptice.GemType == GemTypeEnum.Mystical)
		{
			this._root_.MySticalCount--;
			this.sprtRenderer[1].transform.localScale = Vector3.one;
			this.sprtRenderer[1].transform.localRotation = Quaternion.identity;
			this.sprtRenderer[1].animation.Stop("animaCellRandom");
			List<int> list = new List<int>();
			list.Add(3);
			list.Add(1);
			list.Add(2);
			list.Add(4);
			list.Add(7);
			list.Add(15);
			list.Add(20);
			int index = UnityEngine.Random.Range(0, list.Count);
			this.OfarbajSe((int)this.tipLoptice.GemColor, list[index]);
			if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
			{
				this._root_.BreakJelly(this.polozajUmatrici);
			}
			GameObject gameObject = UnityEngine.Object.Instantiate(this._root_.breakIce.gameObject) as GameObject;
			gameObject.transform.parent = this._root_.localHolder.transform;
			gameObject.transform.localPosition = this.myTransform.localPosition;
			gameObject.particleSystem.Play();
			UnityEngine.Object.Destroy(gameObject, 1.5f);
		}
	}

	/// <summary>
	/// Thaws one frozen layer in place: Frozen becomes Regular, FrozenVertical becomes
	/// SpecialVertical and FrozenHorizontal becomes SpecialHorizontal. Each case queues its
	/// position in pozicijeZaKamenPartikle, plays soundDestroyFrozen and spawns breakIce under
	/// localHolder. The colour is kept, and SetType hides IceIcon because none of the new types are
	/// frozen. Other types are left unchanged.
	/// </summary>
	public void UnFreeze()
	{
		if (this.tipLoptice.gemType == GemTypeEnum.Frozen)
		{
			this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
			this._root_.AnimatorControlerZaKamen();
			if (SoundManager.soundOn)
			{
				this._root_.soundDestroyFrozen.PlayOneShot(this._root_.soundDestroyFrozen.clip);
			}
			this.tipLoptice.GemType = GemTypeEnum.Regular;
			this.SetColor(this.tipLoptice.GemColor);
			this.SetType(this.tipLoptice.GemType);
			GameObject gameObject = UnityEngine.Object.Instantiate(this._root_.breakIce.gameObject) as GameObject;
			gameObject.transform.parent = this._root_.localHolder.transform;
			gameObject.transform.localPosition = this.myTransform.localPosition;
			gameObject.particleSystem.Play();
			UnityEngine.Object.Destroy(gameObject, 1.5f);
		}
		else if (this.tipLoptice.gemType == GemTypeEnum.FrozenVertical)
		{
			this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
			this._root_.AnimatorControlerZaKamen();
			if (SoundManager.soundOn)
			{
				this._root_.soundDestroyFrozen.PlayOneShot(this._root_.soundDestroyFrozen.clip);
			}
			this.tipLoptice.GemType = GemTypeEnum.SpecialVertical;
			this.SetColor(this.tipLoptice.GemColor);
			this.SetType(this.tipLoptice.GemType);
			GameObject gameObject2 = UnityEngine.Object.Instantiate(this._root_.breakIce.gameObject) as GameObject;
			gameObject2.transform.parent = this._root_.localHolder.transform;
			gameObject2.transform.localPosition = this.myTransform.localPosition;
			gameObject2.particleSystem.Play();
			UnityEngine.Object.Destroy(gameObject2, 1.5f);
		}
		else if (this.tipLoptice.gemType == GemTypeEnum.FrozenHorizontal)
		{
			this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
			this._root_.AnimatorControlerZaKamen();
			if (SoundManager.soundOn)
			{
				this._root_.soundDestroyFrozen.PlayOneShot(this._root_.soundDestroyFrozen.clip);
			}
			this.tipLoptice.GemType = GemTypeEnum.SpecialHorizontal;
			this.SetColor(this.tipLoptice.GemColor);
			this.SetType(this.tipLoptice.GemType);
			GameObject gameObject3 = UnityEngine.Object.Instantiate(this._root_.breakIce.gameObject) as GameObject;
			gameObject3.transform.parent = this._root_.localHolder.transform;
			gameObject3.transform.localPosition = this.myTransform.localPosition;
			gameObject3.particleSystem.Play();
			UnityEngine.Object.Destroy(gameObject3, 1.5f);
		}
	}

	/// <summary>
	/// Same thaw for FrozenKillerBomb, which becomes KillerBomb; bombChild stays attached with its
	/// label.
	/// </summary>
	public void UnFreezeBomb()
	{
		if (this.tipLoptice.gemType == GemTypeEnum.FrozenKillerBomb)
		{
			this._root_.pozicijeZaKamenPartikle.Add(this.myTransform.localPosition);
			this._root_.AnimatorControlerZaKamen();
			if (SoundManager.soundOn)
			{
				this._root_.soundDestroyFrozen.PlayOneShot(this._root_.soundDestroyFrozen.clip);
			}
			this.tipLoptice.GemType = GemTypeEnum.KillerBomb;
			this.SetColor(this.tipLoptice.GemColor);
			this.SetType(this.tipLoptice.GemType);
			GameObject gameObject = UnityEngine.Object.Instantiate(this._root_.breakIce.gameObject) as GameObject;
			gameObject.transform.parent = this._root_.localHolder.transform;
			gameObject.transform.localPosition = this.myTransform.localPosition;
			gameObject.particleSystem.Play();
			UnityEngine.Object.Destroy(gameObject, 1.5f);
		}
	}

	public void ChangeYPosHigh()
	{
	}

	public void ChangeYPosLow()
	{
	}

	public void LastChangYPos()
	{
	}

	/// <summary>
	/// Starts SavedMoved by name; nothing in this class stops it, so it runs until arrival.
	/// </summary>
	public void Saved()
	{
		base.StartCoroutine("SavedMoved");
	}

	/// <summary>
	/// On true, SelektujSe tints the colour and type sprites to 0.3 grey and plays animaCellHit
	/// forward. On false, it restores white and plays the same clip backward at half speed, so the
	/// animation reverses smoothly. Dead, FrozenKillerBomb, Frozen, Stone and DeadMoveThrough cells
	/// ignore both.
	/// </summary>
	public void SelektujSe(bool selektuj)
	{
		if (this.tipLoptice.gemType == GemTypeEnum.Dead || this.tipLoptice.gemType == GemTypeEnum.FrozenKillerBomb || this.tipLoptice.gemType == GemTypeEnum.Frozen || this.tipLoptice.gemType == GemTypeEnum.Stone || this.tipLoptice.GemType == GemTypeEnum.DeadMoveThrough)
		{
			return;
		}
		if (selektuj)
		{
			this.sprtRenderer[0].color = new Color(0.3f, 0.3f, 0.3f, 1f);
			this.sprtRenderer[1].color = new Color(0.3f, 0.3f, 0.3f, 1f);
			base.animation["animaCellHit"].speed = 1f;
			base.animation.Play("animaCellHit");
			return;
		}
		this.sprtRenderer[0].color = Color.white;
		this.sprtRenderer[1].color = Color.white;
		base.animation["animaCellHit"].speed = -0.5f;
		base.animation.Play("animaCellHit");
	}

	/// <summary>
	/// Undoes AnimateTip and Tishitexiao. It stops and deactivates m_infomationParticle, stops the
	/// tip animation, resets scale to 1 and resets both tints to white, which also clears a tint
	/// left by SelektujSe(true).
	/// </summary>
	public void StopAnimTip()
	{
		if (this.m_infomationParticle)
		{
			this.m_infomationParticle.particleSystem.Stop();
			this.m_infomationParticle.SetActive(false);
		}
		if (this.animaTishi != null)
		{
			this.animaTishi.Stop();
		}
		this.myTransform.localScale = Vector3.one;
		this.sprtRenderer[0].color = Color.white;
		this.sprtRenderer[1].color = Color.white;
	}

	/// <summary>
	/// Turns the cell into a Bomb of the same colour. It scores 100 points, clears krecemSe,
	/// lanacUspesan and vecProverena so Update stops removing it, hides IceIcon and updates
	/// neighbours and the level. The old type's leftovers are released: a KillerBomb, Rocket or
	/// Chameleon loses its attached child and handler, and a striped or cross type fires its line
	/// first. bombCounter 1 selects the two-stage blast in Update. dontDestroyThisTurn stays set
	/// until moveEnd clears it.
	/// </summary>
	public void switchToBomb()
	{
		this._root_.AddPoints(this.polozajUmatrici, 100f, this.tipLoptice.VratiBoju(), true, false, true);
		this.vecProverena = false;
		this.krecemSe = false;
		this.lanacUspesan = false;
		this.sprtRenderer[2].enabled = false;
		if (!this.dontNotifyNeighbours)
		{
			this._root_.NotifyNeighbours(this.polozajUmatrici);
		}
		if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
		{
			this._root_.BreakJelly(this.polozajUmatrici);
		}
		else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.CollectStuff2(this);
		}
		// effectChange uses the same three-step lookup as Tishitexiao.
		if (base.transform != null)
		{
			if (!this.effectChange)
			{
				Transform transform = base.transform.Find("bianhua02");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bianhua02");
					this.effectChange = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectChange.name = "bianhua02";
					this.effectChange.transform.parent = base.transform;
					this.effectChange.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectChange.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectChange = transform.gameObject;
				}
			}
			this.effectChange.SetActive(true);
			this.effectChange.particleSystem.Play();
		}
		this.bombCounter = 1;
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			// The old type's visual sits at GetChild(0).GetChild(0), where OfarbajSe attaches the
			// killerBomb child, the rocket or the chameleon mark.
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			// Unsubscribing and lowering bombOnScreen here stops the countdown for a cell that is
			// no longer a KillerBomb.
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
		{
			this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical || this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
		{
			this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
		{
			this._root_.DestroyHorizontalAndVertical(this.polozajUmatrici, 1);
		}
		this.tipLoptice = new Gem(this.tipLoptice.GemColor, GemTypeEnum.Bomb);
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(this.tipLoptice.GemType);
		this.dontDestroyThisTurn = true;
	}

	/// <summary>
	/// Variant with x: it also plays soundMakeBomb but leaves the removal flags and IceIcon
	/// unchanged, and sets dontDestroyThisTurn only when x is not 0.
	/// </summary>
	public void switchToBomb(int x)
	{
		this._root_.AddPoints(this.polozajUmatrici, 100f, this.tipLoptice.VratiBoju(), true, false, true);
		if (!this.dontNotifyNeighbours)
		{
			this._root_.NotifyNeighbours(this.polozajUmatrici);
		}
		if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
		{
			this._root_.BreakJelly(this.polozajUmatrici);
		}
		else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.CollectStuff2(this);
		}
		if (SoundManager.soundOn)
		{
			this._root_.soundMakeBomb.PlayOneShot(this._root_.soundMakeBomb.clip);
		}
		if (base.transform != null)
		{
			if (!this.effectChange)
			{
				Transform transform = base.transform.Find("bianhua02");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bianhua02");
					this.effectChange = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectChange.name = "bianhua02";
					this.effectChange.transform.parent = base.transform;
					this.effectChange.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectChange.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectChange = transform.gameObject;
				}
			}
			this.effectChange.SetActive(true);
			this.effectChange.particleSystem.Play();
		}
		this.bombCounter = 1;
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
		{
			this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical || this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
		{
			this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
		{
			this._root_.DestroyHorizontalAndVertical(this.polozajUmatrici, 1);
		}
		this.tipLoptice = new Gem(this.tipLoptice.GemColor, GemTypeEnum.Bomb);
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(this.tipLoptice.GemType);
		if (x != 0)
		{
			this.dontDestroyThisTurn = true;
		}
	}

	/// <summary>
	/// Converts the cell into a Black Contagious, whatever it was before. Old attachments are
	/// released first, including FrozenKillerBomb's child and a running ChangeColor. The
	/// SuperSpecial child and effectStar are hidden, because SetType only ever switches effect
	/// children on. PlayContagious is invoked after a random 0 to 0.3 s delay. No points,
	/// NotifyNeighbours or level updates happen here, and the removal flags are untouched.
	/// </summary>
	public void switchToContagiuos()
	{
		if (base.transform != null)
		{
			if (!this.effectContagious)
			{
				Transform transform = base.transform.Find("bingdu");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bingdu");
					this.effectContagious = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectContagious.name = "bingdu";
					this.effectContagious.transform.parent = base.transform;
					this.effectContagious.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectContagious.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectContagious = transform.gameObject;
				}
			}
			this.effectContagious.SetActive(true);
			this.effectContagious.particleSystem.Play();
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb || this.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			base.StopCoroutine("ChangeColor");
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
		}
		if (this.tipLoptice.gemType == GemTypeEnum.SpecialSuper)
		{
			Transform transform2 = base.transform.Find("SuperSpecial");
			if (transform2)
			{
				transform2.gameObject.SetActive(false);
			}
		}
		if (this.effectStar)
		{
			this.effectStar.SetActive(false);
		}
		base.Invoke("PlayContagious", UnityEngine.Random.Range(0f, 0.3f));
		this.tipLoptice = new Gem(GemColorEnum.Black, GemTypeEnum.Contagious);
		this.SetColor(GemColorEnum.Black);
		this.SetType(GemTypeEnum.Contagious);
	}

	/// <summary>
	/// Same conversion, ending as FrozenContagious, for which SetType also shows IceIcon.
	/// </summary>
	public void switchToFrozenContagiuos()
	{
		if (base.transform != null)
		{
			if (!this.effectContagious)
			{
				Transform transform = base.transform.Find("bingdu");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bingdu");
					this.effectContagious = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectContagious.name = "bingdu";
					this.effectContagious.transform.parent = base.transform;
					this.effectContagious.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectContagious.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectContagious = transform.gameObject;
				}
			}
			this.effectContagious.SetActive(true);
			this.effectContagious.particleSystem.Play();
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb || this.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			base.StopCoroutine("ChangeColor");
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
		}
		if (this.tipLoptice.gemType == GemTypeEnum.SpecialSuper)
		{
			Transform transform2 = base.transform.Find("SuperSpecial");
			if (transform2)
			{
				transform2.gameObject.SetActive(false);
			}
		}
		if (this.effectStar)
		{
			this.effectStar.SetActive(false);
		}
		base.Invoke("PlayContagious", UnityEngine.Random.Range(0f, 0.3f));
		this.tipLoptice = new Gem(GemColorEnum.Black, GemTypeEnum.FrozenContagious);
		this.SetColor(GemColorEnum.Black);
		this.SetType(GemTypeEnum.FrozenContagious);
	}

	/// <summary>
	/// Turns the cell into a rocket of its current colour. Colour values above 5 are reduced by 6
	/// to index rocketPrefab, so colour 7 uses entry 1. The rocket is parented under the first
	/// child at unit scale, and both sprites are hidden. The type is written straight into the Gem
	/// without SetType, so pointValue and the type sprite keep their old values. KrajPotezaRocket
	/// starts climbing the cell at the next end of move.
	/// </summary>
	public void SwitchToRocket()
	{
		this.rocketthisturn = true;
		this.tipLoptice.gemType = GemTypeEnum.Rocket;
		this._root_.rocketOnScreen++;
		this.sprtRenderer[0].enabled = false;
		this.sprtRenderer[1].enabled = false;
		int num = (int)this.tipLoptice.GemColor;
		if (num > 5)
		{
			num -= 6;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(this._root_.rocketPrefab[num], new Vector3(this.myTransform.position.x, this.myTransform.position.y, 16f), Quaternion.identity) as GameObject;
		gameObject.transform.parent = this.myTransform.GetChild(0);
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject.transform.localScale = Vector3.one;
		this.myTransform.GetChild(0).GetChild(0).localScale = Vector3.one;
		InGameManager.EndOfMoveRocket += this.KrajPotezaRocket;
	}

	/// <summary>
	/// Turns the cell into a White SpecialSuper. It scores 100 points, calls DisableMake and raises
	/// numberOfSpecial, which the SpecialSuper removal in Update reverses. It also notifies
	/// neighbours, updates the level and releases the old type's attachments and lines as
	/// switchToBomb does.
	/// </summary>
	public void switchToSpecial()
	{
		this._root_.AddPoints(this.polozajUmatrici, 100f, this.tipLoptice.VratiBoju(), true, false, true);
		this._root_.DisableMake();
		this._root_.numberOfSpecial++;
		if (!this.dontNotifyNeighbours)
		{
			this._root_.NotifyNeighbours(this.polozajUmatrici);
		}
		if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
		{
			this._root_.BreakJelly(this.polozajUmatrici);
		}
		else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.CollectStuff2(this);
		}
		if (base.transform != null)
		{
			if (!this.effectChange)
			{
				Transform transform = base.transform.Find("bianhua02");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bianhua02");
					this.effectChange = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectChange.name = "bianhua02";
					this.effectChange.transform.parent = base.transform;
					this.effectChange.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectChange.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectChange = transform.gameObject;
				}
			}
			this.effectChange.SetActive(true);
			this.effectChange.particleSystem.Play();
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
		{
			this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical || this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
		{
			this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
		{
			this._root_.DestroyHorizontalAndVertical(this.polozajUmatrici, 1);
		}
		this.tipLoptice = new Gem(GemColorEnum.White, GemTypeEnum.SpecialSuper);
		this.SetColor(GemColorEnum.White);
		this.SetType(GemTypeEnum.SpecialSuper);
	}

	/// <summary>
	/// Same conversion without points, neighbour or level updates, or effectChange, but with
	/// soundMakeSuper.
	/// </summary>
	public void switchToSpecial2()
	{
		this._root_.DisableMake();
		this._root_.numberOfSpecial++;
		if (SoundManager.soundOn)
		{
			this._root_.soundMakeSuper.PlayOneShot(this._root_.soundMakeSuper.clip);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
		{
			this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical || this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
		{
			this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
		{
			this._root_.DestroyHorizontalAndVertical(this.polozajUmatrici, 1);
		}
		this.tipLoptice = new Gem(GemColorEnum.White, GemTypeEnum.SpecialSuper);
		this.SetColor(GemColorEnum.White);
		this.SetType(GemTypeEnum.SpecialSuper);
	}

	/// <summary>
	/// Turns the cell into a SpecialHorizontal of its colour, scoring 40 points, or 3000 while the
	/// manager's JieSuaning is set. An existing SpecialHorizontal, FrozenHorizontal,
	/// SpecialVertical or SpecialCross fires its line before the change, and a KillerBomb, Rocket
	/// or Chameleon loses its attachment. dontDestroyThisTurn is left set.
	/// </summary>
	public void switchToSpecialHorizontal()
	{
		int pointValue = 40;
		if (this._root_.JieSuaning)
		{
			pointValue = 3000;
		}
		this._root_.AddPoints(this.polozajUmatrici, (float)pointValue, this.tipLoptice.VratiBoju(), true, false, true);
		if (!this.dontNotifyNeighbours)
		{
			this._root_.NotifyNeighbours(this.polozajUmatrici);
		}
		if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
		{
			this._root_.BreakJelly(this.polozajUmatrici);
		}
		else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.CollectStuff2(this);
		}
		if (SoundManager.soundOn)
		{
			this._root_.soundMakeStriped.PlayOneShot(this._root_.soundMakeStriped.clip);
		}
		if (base.transform != null)
		{
			if (!this.effectChange)
			{
				Transform transform = base.transform.Find("bianhua02");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bianhua02");
					this.effectChange = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectChange.name = "bianhua02";
					this.effectChange.transform.parent = base.transform;
					this.effectChange.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectChange.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectChange = transform.gameObject;
				}
			}
			this.effectChange.SetActive(true);
			this.effectChange.particleSystem.Play();
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
		{
			this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical)
		{
			this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
		{
			this._root_.DestroyHorizontalAndVertical(this.polozajUmatrici, 1);
		}
		this.tipLoptice = new Gem(this.tipLoptice.GemColor, GemTypeEnum.SpecialHorizontal);
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(GemTypeEnum.SpecialHorizontal);
		this.dontDestroyThisTurn = true;
	}

	/// <summary>
	/// Variant where x controls extras. x equal to 2 skips firing the old striped or cross line,
	/// and dontDestroyThisTurn is set only when x is not 0. So x 0 fires the old line without the
	/// flag, x 1 fires it and sets the flag, and x 2 sets the flag without firing.
	/// </summary>
	public void switchToSpecialHorizontal(int x)
	{
		int pointValue = 40;
		if (this._root_.JieSuaning)
		{
			pointValue = 3000;
		}
		this._root_.AddPoints(this.polozajUmatrici, (float)pointValue, this.tipLoptice.VratiBoju(), true, false, true);
		if (!this.dontNotifyNeighbours)
		{
			this._root_.NotifyNeighbours(this.polozajUmatrici);
		}
		if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
		{
			this._root_.BreakJelly(this.polozajUmatrici);
		}
		else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.CollectStuff2(this);
		}
		if (SoundManager.soundOn)
		{
			this._root_.soundMakeStriped.PlayOneShot(this._root_.soundMakeStriped.clip);
		}
		if (base.transform != null)
		{
			if (!this.effectChange)
			{
				Transform transform = base.transform.Find("bianhua02");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bianhua02");
					this.effectChange = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectChange.name = "bianhua02";
					this.effectChange.transform.parent = base.transform;
					this.effectChange.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectChange.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectChange = transform.gameObject;
				}
			}
			this.effectChange.SetActive(true);
			this.effectChange.particleSystem.Play();
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (x != 2)
		{
			if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
			{
				this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
			}
			if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical || this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
			{
				this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
			}
			if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
			{
				this._root_.DestroyHorizontalAndVertical(this.polozajUmatrici, 1);
			}
		}
		this.tipLoptice = new Gem(this.tipLoptice.GemColor, GemTypeEnum.SpecialHorizontal);
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(GemTypeEnum.SpecialHorizontal);
		if (x != 0)
		{
			this.dontDestroyThisTurn = true;
		}
	}

	/// <summary>
	/// Turns the cell into a SpecialCross of its colour for 80 points. It releases the old type's
	/// attachments and fires its striped lines before the type changes, and ends with
	/// dontDestroyThisTurn set.
	/// </summary>
	public void switchToSpecialCross()
	{
		this._root_.AddPoints(this.polozajUmatrici, 80f, this.tipLoptice.VratiBoju(), true, false, true);
		if (!this.dontNotifyNeighbours)
		{
			this._root_.NotifyNeighbours(this.polozajUmatrici);
		}
		if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
		{
			this._root_.BreakJelly(this.polozajUmatrici);
		}
		else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.CollectStuff2(this);
		}
		if (SoundManager.soundOn)
		{
			this._root_.soundMakeStriped.PlayOneShot(this._root_.soundMakeStriped.clip);
		}
		if (base.transform != null)
		{
			if (!this.effectChange)
			{
				Transform transform = base.transform.Find("bianhua02");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bianhua02");
					this.effectChange = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectChange.name = "bianhua02";
					this.effectChange.transform.parent = base.transform;
					this.effectChange.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectChange.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectChange = transform.gameObject;
				}
			}
			this.effectChange.SetActive(true);
			this.effectChange.particleSystem.Play();
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
		{
			this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical)
		{
			this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal)
		{
			this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
		}
		this.tipLoptice = new Gem(this.tipLoptice.GemColor, GemTypeEnum.SpecialCross);
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(GemTypeEnum.SpecialCross);
		this.dontDestroyThisTurn = true;
	}

	/// <summary>
	/// As in the other int overloads, x equal to 2 skips the old lines and dontDestroyThisTurn is
	/// set only when x is not 0.
	/// </summary>
	public void switchToSpecialCross(int x)
	{
		this._root_.AddPoints(this.polozajUmatrici, 80f, this.tipLoptice.VratiBoju(), true, false, true);
		if (!this.dontNotifyNeighbours)
		{
			this._root_.NotifyNeighbours(this.polozajUmatrici);
		}
		if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
		{
			this._root_.BreakJelly(this.polozajUmatrici);
		}
		else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.CollectStuff2(this);
		}
		if (SoundManager.soundOn)
		{
			this._root_.soundMakeStriped.PlayOneShot(this._root_.soundMakeStriped.clip);
		}
		if (base.transform != null)
		{
			if (!this.effectChange)
			{
				Transform transform = base.transform.Find("bianhua02");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bianhua02");
					this.effectChange = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectChange.name = "bianhua02";
					this.effectChange.transform.parent = base.transform;
					this.effectChange.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectChange.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectChange = transform.gameObject;
				}
			}
			this.effectChange.SetActive(true);
			this.effectChange.particleSystem.Play();
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (x != 2)
		{
			if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
			{
				this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
			}
			if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical || this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
			{
				this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
			}
			if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
			{
				this._root_.DestroyHorizontalAndVertical(this.polozajUmatrici, 1);
			}
		}
		this.tipLoptice = new Gem(this.tipLoptice.GemColor, GemTypeEnum.SpecialCross);
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(GemTypeEnum.SpecialCross);
		if (x != 0)
		{
			this.dontDestroyThisTurn = true;
		}
	}

	/// <summary>
	/// Reverts the cell to a Regular of the same colour. It awards no points and skips
	/// NotifyNeighbours, but it still updates the level, plays soundMakeStriped and effectChange,
	/// fires an old striped line and releases bomb, rocket or chameleon attachments.
	/// </summary>
	public void switchToRegular()
	{
		if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
		{
			this._root_.BreakJelly(this.polozajUmatrici);
		}
		else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.CollectStuff2(this);
		}
		if (SoundManager.soundOn)
		{
			this._root_.soundMakeStriped.PlayOneShot(this._root_.soundMakeStriped.clip);
		}
		if (base.transform != null)
		{
			if (!this.effectChange)
			{
				Transform transform = base.transform.Find("bianhua02");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bianhua02");
					this.effectChange = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectChange.name = "bianhua02";
					this.effectChange.transform.parent = base.transform;
					this.effectChange.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectChange.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectChange = transform.gameObject;
				}
			}
			this.effectChange.SetActive(true);
			this.effectChange.particleSystem.Play();
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
		{
			this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical)
		{
			this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal)
		{
			this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
		}
		this.tipLoptice = new Gem(this.tipLoptice.GemColor, GemTypeEnum.Regular);
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(this.tipLoptice.GemType);
		this.dontDestroyThisTurn = true;
	}

	/// <summary>
	/// Vertical counterpart of switchToSpecialHorizontal(): 40 points, or 3000 under JieSuaning.
	/// Any old striped or cross type, frozen ones included, fires before the cell becomes
	/// SpecialVertical.
	/// </summary>
	public void switchToSpecialVertical()
	{
		int pointValue = 40;
		if (this._root_.JieSuaning)
		{
			pointValue = 3000;
		}
		this._root_.AddPoints(this.polozajUmatrici, (float)pointValue, this.tipLoptice.VratiBoju(), true, false, true);
		if (!this.dontNotifyNeighbours)
		{
			this._root_.NotifyNeighbours(this.polozajUmatrici);
		}
		if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
		{
			this._root_.BreakJelly(this.polozajUmatrici);
		}
		else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.CollectStuff2(this);
		}
		if (SoundManager.soundOn)
		{
			this._root_.soundMakeStriped.PlayOneShot(this._root_.soundMakeStriped.clip);
		}
		if (base.transform != null)
		{
			if (!this.effectChange)
			{
				Transform transform = base.transform.Find("bianhua02");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bianhua02");
					this.effectChange = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectChange.name = "bianhua02";
					this.effectChange.transform.parent = base.transform;
					this.effectChange.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectChange.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectChange = transform.gameObject;
				}
			}
			this.effectChange.SetActive(true);
			this.effectChange.particleSystem.Play();
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
		{
			this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical || this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
		{
			this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
		{
			this._root_.DestroyHorizontalAndVertical(this.polozajUmatrici, 1);
		}
		this.tipLoptice = new Gem(this.tipLoptice.GemColor, GemTypeEnum.SpecialVertical);
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(GemTypeEnum.SpecialVertical);
		this.dontDestroyThisTurn = true;
	}

	/// <summary>
	/// Same x rules as the other int overloads; here the level update runs after effectChange
	/// instead of before it.
	/// </summary>
	public void switchToSpecialVertical(int x)
	{
		int pointValue = 40;
		if (this._root_.JieSuaning)
		{
			pointValue = 3000;
		}
		this._root_.AddPoints(this.polozajUmatrici, (float)pointValue, this.tipLoptice.VratiBoju(), true, false, true);
		if (!this.dontNotifyNeighbours)
		{
			this._root_.NotifyNeighbours(this.polozajUmatrici);
		}
		if (SoundManager.soundOn)
		{
			this._root_.soundMakeStriped.PlayOneShot(this._root_.soundMakeStriped.clip);
		}
		if (base.transform != null)
		{
			if (!this.effectChange)
			{
				Transform transform = base.transform.Find("bianhua02");
				if (!transform)
				{
					GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/bianhua02");
					this.effectChange = (UnityEngine.Object.Instantiate(original) as GameObject);
					this.effectChange.name = "bianhua02";
					this.effectChange.transform.parent = base.transform;
					this.effectChange.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectChange.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectChange = transform.gameObject;
				}
			}
			this.effectChange.SetActive(true);
			this.effectChange.particleSystem.Play();
		}
		if (this._root_.tipNivoa == GameTypes.JellyTurns || this._root_.tipNivoa == GameTypes.JellyTime)
		{
			this._root_.BreakJelly(this.polozajUmatrici);
		}
		else if (this._root_.tipNivoa == GameTypes.CollectTime || this._root_.tipNivoa == GameTypes.CollectTurns || this._root_.tipNivoa == GameTypes.RocketTurns || this._root_.tipNivoa == GameTypes.RocketTime || this._root_.tipNivoa == GameTypes.ActivityRocket)
		{
			this._root_.CollectStuff2(this);
		}
		if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMove -= this.KrajPoteza;
			this._root_.bombOnScreen--;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaRocket;
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0));
			this.sprtRenderer[0].enabled = true;
			this.sprtRenderer[1].enabled = true;
		}
		if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			UnityEngine.Object.Destroy(this.myTransform.GetChild(0).GetChild(0).gameObject);
			InGameManager.EndOfMoveRocket -= this.KrajPotezaChameleon;
		}
		if (x != 2)
		{
			if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
			{
				this._root_.DestroyHorizontal(this.polozajUmatrici, 1, false, 1.5f);
			}
			if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical || this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
			{
				this._root_.DestroyVertical(this.polozajUmatrici, 1, false, 1.5f);
			}
			if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
			{
				this._root_.DestroyHorizontalAndVertical(this.polozajUmatrici, 1);
			}
		}
		this.tipLoptice = new Gem(this.tipLoptice.GemColor, GemTypeEnum.SpecialVertical);
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(GemTypeEnum.SpecialVertical);
		if (x != 0)
		{
			this.dontDestroyThisTurn = true;
		}
	}

	/// <summary>
	/// Stores a ready Gem and applies its type's setup, reading movable and canDrop from it.
	/// Contagious types become Black and schedule PlayContagious. Dead and DeadMoveThrough hide
	/// both sprites, become Black, shift z by -0.1 and return before SetColor and SetType. Mystical
	/// and Prize raise the manager's MySticalCount and PrizeCount.
	/// </summary>
	public void OfarbajSe(Gem boja)
	{
		this.tipLoptice = boja;
		this.movable = this.tipLoptice.Movable();
		this.canDrop = this.tipLoptice.CanDrop();
		if (this.tipLoptice.GemType == GemTypeEnum.Stone)
		{
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Contagious)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
			base.Invoke("PlayContagious", UnityEngine.Random.Range(0f, 0.3f));
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.FrozenContagious)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
			base.Invoke("PlayContagious", UnityEngine.Random.Range(0f, 0.3f));
			this.sprtRenderer[2].enabled = true;
		}
		else
		{
			if (this.tipLoptice.GemType == GemTypeEnum.DeadMoveThrough)
			{
				this.sprtRenderer[0].enabled = false;
				this.sprtRenderer[1].enabled = false;
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.myTransform.Translate(0f, 0f, -0.1f);
				return;
			}
			if (this.tipLoptice.GemType == GemTypeEnum.Dead)
			{
				this.sprtRenderer[0].enabled = false;
				this.sprtRenderer[1].enabled = false;
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.myTransform.Translate(0f, 0f, -0.1f);
				return;
			}
			if (this.tipLoptice.GemType == GemTypeEnum.Mystical)
			{
				this._root_.MySticalCount++;
			}
			else if (this.tipLoptice.GemType == GemTypeEnum.Prize)
			{
				this._root_.PrizeCount++;
			}
		}
		this.SetColor(boja.GemColor);
		this.SetType(boja.GemType);
	}

	/// <summary>
	/// Stores the colour and takes its sprite name from the manager's SpritesColor, indexed by the
	/// colour's numeric value. When that entry is empty, the colour sprite's GameObject is
	/// deactivated instead of drawn.
	/// </summary>
	public void SetColor(GemColorEnum color)
	{
		this.tipLoptice.GemColor = color;
		this.sprtRenderer[0].spriteName = this._root_.SpritesColor[(int)color];
		if (this.sprtRenderer[0].spriteName == string.Empty)
		{
			this.sprtRenderer[0].gameObject.SetActive(false);
		}
		else
		{
			this.sprtRenderer[0].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Stores the type and brings visuals and score in line with it. Striped and cross types get
	/// shiixao_shu and/or shiixao_heng. Bomb plays animaBomb with zhadan_maopao. Contagious types
	/// raise foundContagious and get a Contagious child. SpecialSuper gets SuperSpecial, effectStar
	/// and effectXingxing, and Mystical plays animaCellRandom. Each child is reused by name or
	/// loaded from Resources, and effect children are only switched on here, never off.
	/// </summary>
	public void SetType(GemTypeEnum type)
	{
		this.tipLoptice.GemType = type;
		if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical || this.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
		{
			Transform transform = base.transform.Find("shiixao_shu");
			if (!transform)
			{
				GameObject original = (GameObject)Resources.Load("GamePrefab/CellObject/shiixao_shu");
				GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
				gameObject.name = "shiixao_shu";
				gameObject.transform.parent = base.transform;
				gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject.transform.localScale = Vector3.one;
				gameObject.SetActive(true);
			}
			else
			{
				transform.gameObject.SetActive(true);
			}
			this.sprtRenderer[1].enabled = true;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal)
		{
			Transform transform2 = base.transform.Find("shiixao_heng");
			if (!transform2)
			{
				GameObject original2 = (GameObject)Resources.Load("GamePrefab/CellObject/shiixao_heng");
				GameObject gameObject2 = UnityEngine.Object.Instantiate(original2) as GameObject;
				gameObject2.name = "shiixao_heng";
				gameObject2.transform.parent = base.transform;
				gameObject2.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject2.transform.localScale = Vector3.one;
				gameObject2.SetActive(true);
			}
			else
			{
				transform2.gameObject.SetActive(true);
			}
			this.sprtRenderer[1].enabled = true;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
		{
			Transform transform3 = base.transform.Find("shiixao_heng");
			if (!transform3)
			{
				GameObject original3 = (GameObject)Resources.Load("GamePrefab/CellObject/shiixao_heng");
				GameObject gameObject3 = UnityEngine.Object.Instantiate(original3) as GameObject;
				gameObject3.name = "shiixao_heng";
				gameObject3.transform.parent = base.transform;
				gameObject3.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject3.transform.localScale = Vector3.one;
				gameObject3.SetActive(true);
			}
			else
			{
				transform3.gameObject.SetActive(true);
			}
			Transform transform4 = base.transform.Find("shiixao_shu");
			if (!transform4)
			{
				GameObject original4 = (GameObject)Resources.Load("GamePrefab/CellObject/shiixao_shu");
				GameObject gameObject4 = UnityEngine.Object.Instantiate(original4) as GameObject;
				gameObject4.name = "shiixao_shu";
				gameObject4.transform.parent = base.transform;
				gameObject4.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject4.transform.localScale = Vector3.one;
				gameObject4.SetActive(true);
			}
			else
			{
				transform4.gameObject.SetActive(true);
			}
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Bomb)
		{
			base.animation.Play("animaBomb");
			Transform transform5 = base.transform.Find("zhadan_maopao");
			if (!transform5)
			{
				GameObject original5 = (GameObject)Resources.Load("GamePrefab/CellObject/zhadan_maopao");
				GameObject gameObject5 = UnityEngine.Object.Instantiate(original5) as GameObject;
				gameObject5.name = "zhadan_maopao";
				gameObject5.transform.parent = base.transform;
				gameObject5.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject5.transform.localScale = Vector3.one;
				gameObject5.SetActive(true);
			}
			else
			{
				transform5.gameObject.SetActive(true);
			}
		}
		else if (type == GemTypeEnum.Contagious || type == GemTypeEnum.FrozenContagious)
		{
			this._root_.foundContagious = true;
			Transform transform6 = base.transform.Find("Contagious");
			if (!transform6)
			{
				GameObject original6 = (GameObject)Resources.Load("GamePrefab/CellObject/Contagious");
				GameObject gameObject6 = UnityEngine.Object.Instantiate(original6) as GameObject;
				gameObject6.name = "Contagious";
				gameObject6.transform.parent = base.transform;
				gameObject6.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject6.transform.localScale = Vector3.one;
				gameObject6.SetActive(true);
			}
			else
			{
				transform6.gameObject.SetActive(true);
			}
		}
		else if (type == GemTypeEnum.SpecialSuper)
		{
			Transform transform7 = base.transform.Find("SuperSpecial");
			if (!transform7)
			{
				GameObject original7 = (GameObject)Resources.Load("GamePrefab/CellObject/SuperSpecial");
				GameObject gameObject7 = UnityEngine.Object.Instantiate(original7) as GameObject;
				gameObject7.name = "SuperSpecial";
				gameObject7.transform.parent = base.transform;
				gameObject7.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject7.transform.localScale = Vector3.one;
				gameObject7.SetActive(true);
			}
			else
			{
				transform7.gameObject.SetActive(true);
			}
			if (!this.effectStar)
			{
				Transform transform8 = base.transform.Find("xingxing_texiao");
				if (!transform8)
				{
					GameObject original8 = (GameObject)Resources.Load("GamePrefab/CellObject/xingxing_texiao");
					this.effectStar = (UnityEngine.Object.Instantiate(original8) as GameObject);
					this.effectStar.name = "xingxing_texiao";
					this.effectStar.transform.parent = base.transform;
					this.effectStar.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectStar.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectStar = transform8.gameObject;
				}
			}
			this.effectStar.SetActive(true);
			if (!this.effectXingxing)
			{
				Transform transform9 = base.transform.Find("xingxing_bihua");
				if (!transform9)
				{
					GameObject original9 = (GameObject)Resources.Load("GamePrefab/CellObject/xingxing_bihua");
					this.effectXingxing = (UnityEngine.Object.Instantiate(original9) as GameObject);
					this.effectXingxing.name = "xingxing_bihua";
					this.effectXingxing.transform.parent = base.transform;
					this.effectXingxing.transform.localPosition = new Vector3(0f, 0f, 0f);
					this.effectXingxing.transform.localScale = Vector3.one;
				}
				else
				{
					this.effectXingxing = transform9.gameObject;
				}
			}
			this.effectXingxing.SetActive(true);
			this.effectXingxing.particleSystem.Play();
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Mystical)
		{
			this.sprtRenderer[1].animation.Play("animaCellRandom");
		}
		// IceIcon shows for FrozenVertical, FrozenHorizontal, FrozenContagious and
		// FrozenKillerBomb, and is hidden for every other type.
		if (this.tipLoptice.GemType == GemTypeEnum.FrozenVertical || this.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || this.tipLoptice.GemType == GemTypeEnum.FrozenContagious || this.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
		{
			this.sprtRenderer[2].enabled = true;
		}
		else
		{
			this.sprtRenderer[2].enabled = false;
		}
		// The type sprite name comes from SpritesType by the type's numeric value, and the sprite
		// is hidden when that entry is empty; a Prize overrides it below with its item icon.
		this.sprtRenderer[1].spriteName = this._root_.SpritesType[(int)type];
		if (this.sprtRenderer[1].spriteName == string.Empty)
		{
			this.sprtRenderer[1].gameObject.SetActive(false);
		}
		else
		{
			this.sprtRenderer[1].gameObject.SetActive(true);
		}
		// pointValue table read by BreakStone and by SpecialSuper removal. It gives 20 for type
		// value 0, stones, Contagious and Prize; 100 for striped, cross, Bomb and SpecialSuper;
		// 3000 for KillerBomb; 0 for Frozen and DropDown. Types not listed keep their previous
		// value.
		if ((int)this.tipLoptice.GemType == 0)
		{
			this.pointValue = 20f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.SpecialVertical)
		{
			this.pointValue = 100f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.SpecialHorizontal)
		{
			this.pointValue = 100f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Bomb)
		{
			this.pointValue = 100f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Frozen)
		{
			this.pointValue = 0f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.SpecialSuper)
		{
			this.pointValue = 100f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Contagious)
		{
			this.pointValue = 20f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Stone)
		{
			this.pointValue = 20f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Stone2)
		{
			this.pointValue = 20f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Stone3)
		{
			this.pointValue = 20f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.DropDown)
		{
			this.pointValue = 0f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Jelly)
		{
			this.pointValue = 1000f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Jelly2)
		{
			this.pointValue = 1000f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.MagicBreaker)
		{
			this.pointValue = 10f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
		{
			this.pointValue = 3000f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
		{
			this.pointValue = 50f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.SpecialCross)
		{
			this.pointValue = 100f;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Prize)
		{
			// A Prize draws its reward from PrizeItemId on every SetType call and shows
			// PrizeItemIcon at that value. With an empty PrizeItemId, Random.Range(0, 0) returns 0
			// and the lookup throws.
			this.pointValue = 20f;
			int index = UnityEngine.Random.Range(0, this._root_.PrizeItemId.Count);
			this.prize = this._root_.PrizeItemId[index];
			this.sprtRenderer[1].spriteName = this.PrizeItemIcon[this.prize];
			this.sprtRenderer[1].enabled = true;
		}
	}

	/// <summary>
	/// Builds the Gem from one int through Gem.SetValue, then applies the per-type setup. Jelly
	/// types shift z by +0.1, a Bomb gets bombCounter 1, and Mystical and Prize raise their
	/// counters.
	/// </summary>
	public void OfarbajSe(int boja)
	{
		this.tipLoptice = new Gem();
		this.tipLoptice.SetValue(boja);
		this.movable = this.tipLoptice.Movable();
		this.canDrop = this.tipLoptice.CanDrop();
		if (this.tipLoptice.GemType == GemTypeEnum.Stone)
		{
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Contagious)
		{
			base.Invoke("PlayContagious", UnityEngine.Random.Range(0f, 0.3f));
			this.tipLoptice.GemColor = GemColorEnum.Black;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.FrozenContagious)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
			base.Invoke("PlayContagious", UnityEngine.Random.Range(0f, 0.3f));
			this.sprtRenderer[2].enabled = true;
		}
		else
		{
			if (this.tipLoptice.GemType == GemTypeEnum.DeadMoveThrough)
			{
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.myTransform.Translate(0f, 0f, -0.1f);
				return;
			}
			if (this.tipLoptice.GemType == GemTypeEnum.Dead)
			{
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.myTransform.Translate(0f, 0f, -0.1f);
				return;
			}
			if (this.tipLoptice.GemType == GemTypeEnum.Jelly)
			{
				this.myTransform.Translate(0f, 0f, 0.1f);
			}
			else if (this.tipLoptice.GemType == GemTypeEnum.Jelly2)
			{
				this.myTransform.Translate(0f, 0f, 0.1f);
			}
			else if (this.tipLoptice.GemType == GemTypeEnum.DropDown)
			{
				// DropDown setup: one fewer left to spawn and one more on screen. The cell carries
				// a dropDownAlien under its first child with both sprites hidden, and Update later
				// hands it to BringDownStuff at bringDownEndPos.
				this._root_.bringDownNumberToSpawn--;
				this._root_.bringDownOnScreen++;
				this.vecProverena = true;
				GameObject gameObject = UnityEngine.Object.Instantiate(this._root_.dropDownAlien, new Vector3(this.myTransform.position.x, this.myTransform.position.y, 16f), Quaternion.identity) as GameObject;
				gameObject.transform.parent = this.myTransform.GetChild(0);
				gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject.transform.localScale = Vector3.one;
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.sprtRenderer[0].enabled = false;
				this.sprtRenderer[1].enabled = false;
				this.myTransform.Translate(0f, 0f, -0.1f);
			}
			else if (this.tipLoptice.GemType == GemTypeEnum.Mystical)
			{
				this._root_.MySticalCount++;
			}
			else if (this.tipLoptice.GemType == GemTypeEnum.Prize)
			{
				this._root_.PrizeCount++;
			}
			else if (this.tipLoptice.GemType == GemTypeEnum.Bomb)
			{
				UnityEngine.Debug.Log("napravljenaBombaOfarbaj");
				this.bombCounter = 1;
			}
		}
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(this.tipLoptice.GemType);
	}

	/// <summary>
	/// Builds the Gem from separate colour and type values; UnMystical uses this overload. Stones,
	/// SpecialSuper and MagicBreaker become Black, and contagious types become Black and schedule
	/// PlayContagious. Dead and DeadMoveThrough hide their sprites and return before SetColor and
	/// SetType. Rocket registers through ActivateRocket, Chameleon gets its mark and
	/// ActivateChameleon, and striped and cross types need only SetType.
	/// </summary>
	public void OfarbajSe(int boja, int tip)
	{
		this.tipLoptice = new Gem(boja, tip);
		this.movable = this.tipLoptice.Movable();
		this.canDrop = this.tipLoptice.CanDrop();
		if (this.tipLoptice.GemType == GemTypeEnum.Stone)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Stone2)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Stone3)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Contagious)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
			this._root_.foundContagious = true;
			base.Invoke("PlayContagious", UnityEngine.Random.Range(0f, 0.3f));
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.FrozenContagious)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
			base.Invoke("PlayContagious", UnityEngine.Random.Range(0f, 0.3f));
			this.sprtRenderer[2].enabled = true;
		}
		else
		{
			if (this.tipLoptice.GemType == GemTypeEnum.DeadMoveThrough)
			{
				this.sprtRenderer[0].enabled = false;
				this.sprtRenderer[1].enabled = false;
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.myTransform.Translate(0f, 0f, -0.1f);
				return;
			}
			if (this.tipLoptice.GemType == GemTypeEnum.Dead)
			{
				this.sprtRenderer[0].enabled = false;
				this.sprtRenderer[1].enabled = false;
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.myTransform.Translate(0f, 0f, -0.1f);
				return;
			}
			if (this.tipLoptice.GemType == GemTypeEnum.DropDown)
			{
				this._root_.bringDownNumberToSpawn--;
				this._root_.bringDownOnScreen++;
				this.vecProverena = true;
				GameObject gameObject = UnityEngine.Object.Instantiate(this._root_.dropDownAlien, new Vector3(this.myTransform.position.x, this.myTransform.position.y, 16f), Quaternion.identity) as GameObject;
				gameObject.transform.parent = this.myTransform.GetChild(0);
				gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject.transform.localScale = Vector3.one;
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.myTransform.Translate(0f, 0f, -0.1f);
			}
			else if (this.tipLoptice.GemType != GemTypeEnum.SpecialVertical && this.tipLoptice.GemType != GemTypeEnum.SpecialHorizontal && this.tipLoptice.GemType != GemTypeEnum.SpecialCross)
			{
				if (this.tipLoptice.GemType == GemTypeEnum.Bomb)
				{
					UnityEngine.Debug.Log("napravljenaBombaOfarbaj");
					this.bombCounter = 1;
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
				{
					this.sprtRenderer[1].enabled = false;
					this.bombChild = (UnityEngine.Object.Instantiate(this._root_.killerBomb, new Vector3(this.myTransform.position.x, this.myTransform.position.y, 16f), Quaternion.identity) as GameObject);
					this.bombChild.transform.parent = this.myTransform.GetChild(0);
					this.bombChild.transform.localPosition = new Vector3(0f, 10f, 0f);
					this.bombChild.transform.localScale = Vector3.one;
					// bombValue starts at -2, and only ActivateBomb sets a real count, so before
					// activation the label text is left as the prefab had it.
					if (this.bombValue != -2)
					{
						this.myTransform.GetChild(0).GetChild(0).GetComponentInChildren<UILabel>().text = this.bombValue.ToString();
					}
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
				{
					this.ActivateRocket();
					this.sprtRenderer[0].enabled = false;
					this.sprtRenderer[1].enabled = false;
					// Colour values of 6 and above are reduced by 6 to pick a rocketPrefab entry,
					// as in SwitchToRocket.
					int num = (int)this.tipLoptice.GemColor;
					if (num > 5)
					{
						num -= 6;
					}
					GameObject gameObject2 = UnityEngine.Object.Instantiate(this._root_.rocketPrefab[num], new Vector3(this.myTransform.position.x, this.myTransform.position.y, 16f), Quaternion.identity) as GameObject;
					gameObject2.transform.parent = this.myTransform.GetChild(0);
					gameObject2.transform.localPosition = new Vector3(0f, 0f, 0f);
					gameObject2.transform.localScale = Vector3.one;
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
				{
					this.sprtRenderer[1].enabled = false;
					this.bombChild = (UnityEngine.Object.Instantiate(this._root_.killerBomb, new Vector3(this.myTransform.position.x, this.myTransform.position.y, 16f), Quaternion.identity) as GameObject);
					this.bombChild.transform.parent = this.myTransform.GetChild(0);
					this.bombChild.transform.localPosition = new Vector3(0f, 10f, 0f);
					this.bombChild.transform.localScale = Vector3.one;
					if (this.bombValue != -2)
					{
						this.myTransform.GetChild(0).GetChild(0).GetComponentInChildren<UILabel>().text = this.bombValue.ToString();
					}
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.SpecialSuper)
				{
					this.tipLoptice.GemColor = GemColorEnum.Black;
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.MagicBreaker)
				{
					this.tipLoptice.GemColor = GemColorEnum.Black;
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Jelly)
				{
					this.myTransform.Translate(0f, 0f, 0.1f);
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Jelly2)
				{
					this.myTransform.Translate(0f, 0f, 0.1f);
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
				{
					// The mark is instantiated at world z -1 and then reset to local origin under
					// the first child, so only the final localPosition counts.
					GameObject gameObject3 = UnityEngine.Object.Instantiate(this._root_.chameleonMarkPrefab, new Vector3(this.myTransform.position.x, this.myTransform.position.y, -1f), Quaternion.identity) as GameObject;
					gameObject3.transform.parent = this.myTransform.GetChild(0);
					gameObject3.transform.localPosition = new Vector3(0f, 0f, 0f);
					gameObject3.transform.localScale = Vector3.one;
					this.ActivateChameleon();
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Mystical)
				{
					this._root_.MySticalCount++;
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Prize)
				{
					this._root_.PrizeCount++;
				}
			}
		}
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(this.tipLoptice.GemType);
	}

	/// <summary>
	/// Same setup for a type given by name through Gem(int, string). Rocket and Chameleon are
	/// handled before the Dead check. foundContagious is left to SetType, and no jelly z offset is
	/// applied in this overload.
	/// </summary>
	public void OfarbajSe(int boja, string tip)
	{
		this.tipLoptice = new Gem(boja, tip);
		this.movable = this.tipLoptice.Movable();
		this.canDrop = this.tipLoptice.CanDrop();
		if (this.tipLoptice.GemType == GemTypeEnum.Stone)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Stone2)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Stone3)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.Contagious)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
			base.Invoke("PlayContagious", UnityEngine.Random.Range(0f, 0.3f));
		}
		else if (this.tipLoptice.GemType == GemTypeEnum.FrozenContagious)
		{
			this.tipLoptice.GemColor = GemColorEnum.Black;
			base.Invoke("PlayContagious", UnityEngine.Random.Range(0f, 0.3f));
			this.sprtRenderer[2].enabled = true;
		}
		else
		{
			if (this.tipLoptice.GemType == GemTypeEnum.DeadMoveThrough)
			{
				this.sprtRenderer[0].enabled = false;
				this.sprtRenderer[1].enabled = false;
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.myTransform.Translate(0f, 0f, -0.1f);
				return;
			}
			if (this.tipLoptice.GemType == GemTypeEnum.Rocket)
			{
				this.sprtRenderer[0].enabled = false;
				this.sprtRenderer[1].enabled = false;
				int num = (int)this.tipLoptice.GemColor;
				if (num > 5)
				{
					num -= 6;
				}
				GameObject gameObject = UnityEngine.Object.Instantiate(this._root_.rocketPrefab[num], new Vector3(this.myTransform.position.x, this.myTransform.position.y, 16f), Quaternion.identity) as GameObject;
				gameObject.transform.parent = this.myTransform.GetChild(0);
				gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject.transform.localScale = Vector3.one;
				this.ActivateRocket();
			}
			else if (this.tipLoptice.GemType == GemTypeEnum.Chameleon)
			{
				GameObject gameObject2 = UnityEngine.Object.Instantiate(this._root_.chameleonMarkPrefab, new Vector3(this.myTransform.position.x, this.myTransform.position.y, -1f), Quaternion.identity) as GameObject;
				gameObject2.transform.parent = this.myTransform.GetChild(0);
				gameObject2.transform.localPosition = new Vector3(0f, 0f, 0f);
				gameObject2.transform.localScale = Vector3.one;
				this.ActivateChameleon();
			}
			else if (this.tipLoptice.GemType == GemTypeEnum.Dead)
			{
				this.sprtRenderer[0].enabled = false;
				this.sprtRenderer[1].enabled = false;
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.myTransform.Translate(0f, 0f, -0.1f);
				return;
			}
			else if (this.tipLoptice.GemType == GemTypeEnum.DropDown)
			{
				this._root_.bringDownNumberToSpawn--;
				this._root_.bringDownOnScreen++;
				GameObject gameObject3 = UnityEngine.Object.Instantiate(this._root_.dropDownAlien) as GameObject;
				this.vecProverena = true;
				gameObject3.transform.parent = this.myTransform.GetChild(0);
				gameObject3.transform.localScale = Vector3.one;
				gameObject3.transform.localPosition = new Vector3(0f, 0f, 0f);
				this.tipLoptice.GemColor = GemColorEnum.Black;
				this.sprtRenderer[0].enabled = false;
				this.sprtRenderer[1].enabled = false;
				this.myTransform.Translate(0f, 0f, -0.1f);
			}
			else if (this.tipLoptice.GemType != GemTypeEnum.SpecialVertical && this.tipLoptice.GemType != GemTypeEnum.SpecialHorizontal && this.tipLoptice.GemType != GemTypeEnum.SpecialCross)
			{
				if (this.tipLoptice.GemType == GemTypeEnum.Bomb)
				{
					UnityEngine.Debug.Log("napravljenaBombaOfarbaj");
					this.bombCounter = 1;
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.KillerBomb)
				{
					this.sprtRenderer[1].enabled = false;
					this.bombChild = (UnityEngine.Object.Instantiate(this._root_.killerBomb, new Vector3(this.myTransform.position.x, this.myTransform.position.y, 16f), Quaternion.identity) as GameObject);
					this.bombChild.transform.parent = this.myTransform.GetChild(0);
					this.bombChild.transform.localPosition = new Vector3(0f, 10f, 0f);
					this.bombChild.transform.localScale = Vector3.one;
					if (this.bombValue != -2)
					{
						this.myTransform.GetChild(0).GetChild(0).GetComponentInChildren<UILabel>().text = this.bombValue.ToString();
					}
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
				{
					this.sprtRenderer[1].enabled = false;
					this.bombChild = (UnityEngine.Object.Instantiate(this._root_.killerBomb, new Vector3(this.myTransform.position.x, this.myTransform.position.y, 16f), Quaternion.identity) as GameObject);
					this.bombChild.transform.parent = this.myTransform.GetChild(0);
					this.bombChild.transform.localPosition = new Vector3(0f, 10f, 0f);
					this.bombChild.transform.localScale = Vector3.one;
					if (this.bombValue != -2)
					{
						// This branch writes the count to a UILabel, as the other bomb branches
						// do.
						this.myTransform.GetChild(0).GetChild(0).GetComponentInChildren<UILabel>().text = this.bombValue.ToString();
					}
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.SpecialSuper)
				{
					this.tipLoptice.GemColor = GemColorEnum.Black;
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.MagicBreaker)
				{
					this.tipLoptice.GemColor = GemColorEnum.Black;
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Mystical)
				{
					this._root_.MySticalCount++;
				}
				else if (this.tipLoptice.GemType == GemTypeEnum.Prize)
				{
					this._root_.PrizeCount++;
				}
			}
		}
		this.SetColor(this.tipLoptice.GemColor);
		this.SetType(this.tipLoptice.GemType);
	}

	private void PlayContagious()
	{
	}

	/// <summary>
	/// Set in Awake from the "Root" object; methods here read grid state and call game logic
	/// through it.
	/// </summary>
	private InGameManager _root_;

	public const float cellScale = 1f;

	/// <summary>
	/// Pixel size of one slot. Update and ShuffleMoveBack multiply grid coordinates by this
	/// constant, while the other methods use the literal 70.
	/// </summary>
	public const int cellWidth = 70;

	public const int cellHeight = 70;

	public GameObject shootCell;

	private GameObject go;

	private TweenPosition t_shootCell;

	/// <summary>
	/// Indexed by prize, so it needs an entry for every value the manager's PrizeItemId can hold.
	/// </summary>
	public string[] PrizeItemIcon;

	/// <summary>
	/// Waypoints in grid coordinates. When non-empty, Update walks them from currentPointOnPath and
	/// snaps to targetPolozajUmatrici after the last one.
	/// </summary>
	public Vector2[] Path;

	/// <summary>
	/// With canDrop, makes Update move the cell, or run the removal countdown when lanacUspesan is
	/// also set.
	/// </summary>
	public bool krecemSe;

	public int currentPointOnPath;

	/// <summary>
	/// Per-axis step of -1, 0 or 1; Update multiplies it by brzinaKretanja and deltaTime.
	/// </summary>
	public Vector2 smerKretanja;

	public Vector2 targetPolozajUmatrici;

	/// <summary>
	/// Switches Update from movement to the removal countdown.
	/// </summary>
	public bool lanacUspesan;

	public bool m_UseJiesuan;

	public bool vecProverena;

	/// <summary>
	/// OfarbajSe overwrites this from Gem.CanDrop; Update moves or removes the cell only while it
	/// is true.
	/// </summary>
	public bool canDrop = true;

	private Transform myTransform;

	/// <summary>
	/// Delay multiplier for removal: the countdown waits this many times brzinaNestajanjaSledeceg
	/// frames before the visual stage.
	/// </summary>
	public int redniBrojUlancu;

	public Gem tipLoptice = new Gem();

	/// <summary>
	/// Float grid coordinates (column, row), fractional while moving; integer casts of it index
	/// glavnaMatrica.
	/// </summary>
	public Vector2 polozajUmatrici;

	public bool otkazanoPomeranje;

	public bool movable = true;

	public float pointValue;

	public int brojacPredEksploziju;

	/// <summary>
	/// Frames of delay per redniBrojUlancu step; with 3, a cell at redniBrojUlancu 4 starts
	/// shrinking after 12 frames.
	/// </summary>
	public int brzinaNestajanjaSledeceg = 3;

	/// <summary>
	/// Speed in grid slots per second; ClimbUp sets both swap partners to brzinaRokade.
	/// </summary>
	public float brzinaKretanja;

	/// <summary>
	/// Set right after Destroy, so handlers and coroutines that run before the object is gone skip
	/// this cell.
	/// </summary>
	public bool markedForDestroy;

	/// <summary>
	/// Slots 0, 1 and 2 are the ColorIcon, TypeIcon and IceIcon sprites found in Awake.
	/// </summary>
	public UISprite[] sprtRenderer;

	/// <summary>
	/// When set, removal skips the bljesak particle.
	/// </summary>
	public bool ubijaCrna;

	/// <summary>
	/// 1 for a Bomb before its first blast; 0 afterwards, when its next landing starts WaitToBomb.
	/// </summary>
	public int bombCounter;

	/// <summary>
	/// killerBomb instance whose UILabel shows bombValue.
	/// </summary>
	private GameObject bombChild;

	/// <summary>
	/// Keeps the bljesak particle to one spawn per cell.
	/// </summary>
	private bool onceDestroySpecial;

	public bool soundPusten;

	public bool destroyBombAgain;

	/// <summary>
	/// Set by the switchTo methods on a converted cell and cleared in Update while the static
	/// moveEnd is true.
	/// </summary>
	public bool dontDestroyThisTurn;

	/// <summary>
	/// When set, SpecialSuper removal skips its points and DestroySuper.
	/// </summary>
	public bool superRegularDestroy;

	/// <summary>
	/// When set, removal and conversion skip NotifyNeighbours.
	/// </summary>
	public bool dontNotifyNeighbours;

	public bool cccc;

	public Shader depthShader;

	/// <summary>
	/// Shared by every cell: true between a valid press and its release or completed drag.
	/// </summary>
	public static bool clickStarted = false;

	/// <summary>
	/// Slot of the pressed cell, or (-1, -1) when none; only x is compared against -1.
	/// </summary>
	public static Vector2 currentClick = Vector2.one * -1f;

	public static bool moveEnd = false;

	/// <summary>
	/// Frame counter for the end-of-game sweep in Update.
	/// </summary>
	private int waiter;

	private bool rocketthisturn;

	/// <summary>
	/// Skips the ChangeColor start on the first EndOfMoveRocket after ActivateChameleon.
	/// </summary>
	private bool chameleonThisTurn;

	/// <summary>
	/// Remaining moves of a KillerBomb countdown; -2 until ActivateBomb runs.
	/// </summary>
	private int bombValue = -2;

	/// <summary>
	/// When set, Update returns immediately for this cell.
	/// </summary>
	public bool IsBack;

	private GameObject m_object;

	private Animation animaCellPop;

	private Animation animaCellObj;

	private Animation animaTishi;

	private GameObject m_infomationParticle;

	private Transform chameleonChange;

	private GameObject effectChange;

	private GameObject effectContagious;

	private GameObject effectStar;

	private ParticleSystem effectHeidong;

	private GameObject effectXingxing;

	private Vector3 lunzituowei;

	private GameObject positionHeidong;

	/// <summary>
	/// Target of ShuffleMoveOut and ShuffleMoveOutRestart, chosen once in Awake.
	/// </summary>
	private Vector3 pozitionOutside;

	/// <summary>
	/// Reward value drawn by SetType for a Prize; DeadMove reads it to pick the destination.
	/// </summary>
	public int prize;

	/// <summary>
	/// Lets this cell take mouse input while the manager's HaveTeachGem is set.
	/// </summary>
	public bool m_IsTeach;
}
