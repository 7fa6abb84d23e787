using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class InGameManager : MonoBehaviour
{
	private IEnumerator BreakStuff(Vector2 pozition)
	{
		InGameManager.BreakStuff_c__Iterator20 iterator = new InGameManager.BreakStuff_c__Iterator20();
		iterator.pozition = pozition;
		iterator.XXpozition = pozition;
		iterator.f__this = this;
		return iterator;
	}

	private IEnumerator CoroutineStone()
	{
		InGameManager.CoroutineStone_c__Iterator14 iterator = new InGameManager.CoroutineStone_c__Iterator14();
		iterator.f__this = this;
		return iterator;
	}

	private IEnumerator gameCountDown()
	{
		InGameManager.gameCountDown_c__Iterator17 iterator = new InGameManager.gameCountDown_c__Iterator17();
		iterator.f__this = this;
		return iterator;
	}

	private IEnumerator LoadingAnimacijaIzlaz()
	{
		return new InGameManager.LoadingAnimacijaIzlaz_c__Iterator15();
	}

	private IEnumerator LoadingAnimacijaPojavljivanje(int x)
	{
		InGameManager.LoadingAnimacijaPojavljivanje_c__Iterator16 iterator = new InGameManager.LoadingAnimacijaPojavljivanje_c__Iterator16();
		iterator.x = x;
		iterator.XXx = x;
		iterator.f__this = this;
		return iterator;
	}

	private IEnumerator MarkCandy(GemScript candy)
	{
		InGameManager.MarkCandy_c__Iterator18 iterator = new InGameManager.MarkCandy_c__Iterator18();
		iterator.candy = candy;
		iterator.XXcandy = candy;
		iterator.f_this = this;
		return iterator;
	}

	/// <summary>
	/// Gives moves back after the bounce-back of a swap that made no match.
	/// </summary>
	private void DozvoliPotez()
	{
		InGameManager.potezDozvoljen = true;
	}

	/// <summary>
	/// Hides the continue offer, a second after DoButtonEnd.
	/// </summary>
	private void HideEndContinue()
	{
		this.dlgContinue.SetActive(false);
	}

	/// <summary>
	/// Ends the wait after the rockets' climb: the move and chain searches and the fall that the
	/// end of the move cleared run again on the board the climb left.
	/// </summary>
	private void EndOfmoveRocket()
	{
		this.checkForMoves = true;
		this.proveriLance = true;
		InGameManager.readyToFall = true;
	}

	/// <summary>
	/// The collected piece is in the jar: the absorb effects that BEZI started stop.
	/// </summary>
	private void DodajUTeglu()
	{
		this.eff_xishouguangci.Stop();
		this.eff_zhongjianliang.Stop();
		this.eff_xishouguangquan.Stop();
	}

	/// <summary>
	/// The lose sequence after AnimiranjeKrajaFail: the clock and moves stop, the character sulks,
	/// and after a short pause the lose dialog opens. animiranjeDoKraja then lets restart through.
	/// </summary>
	private IEnumerator failOdlozen()
	{
		InGameManager.potezDozvoljen = false;
		base.StopCoroutine("gameCountDown");
		if (this.soundFight.isPlaying || this.soundFight2.isPlaying)
		{
			this.soundFight.audio.Stop();
			this.soundFight2.audio.Stop();
		}
		if (SoundManager.soundOn)
		{
			GameObject.Find("soundgameover").audio.Play();
		}
		this.eff_grilChange.Play();
		this.ShowGirl(1);
		this.girl_act.loop = true;
		this.girl_act.AnimationName = "weiqu";
		this.girl_act.Reset();
		yield return new WaitForSeconds(1.5f);
		this.dlgWin.Show(false);
		this.dlgLose.Show(true);
		this.animiranjeDoKraja = true;
		yield break;
	}

	/// <summary>
	/// Plays a one-shot character animation, as when an item is used.
	/// </summary>
	public void GirlChangeAct(string act)
	{
		this.GirlRelaxTime = 0;
		this.eff_grilChange.Play();
		this.ShowGirl(1);
		this.girl_act.loop = false;
		this.girl_act.AnimationName = act;
		this.girl_act.Reset();
	}

	/// <summary>
	/// Rain settings "type,type,...,chance;every;count[;count]": prize item ids with the chance in
	/// percent as the last number, the rain comes every StartRain moves (or seconds), and each rain
	/// turns RainCount[0] to RainCount[last] plain gems into prize gems.
	/// </summary>
	public void DoRain(string rain)
	{
		string[] array = rain.Split(new char[]
		{
			';'
		});
		string[] array2 = array[0].Split(new char[]
		{
			','
		});
		this.RainPrize = new List<int>();
		for (int i = 0; i < array2.Length; i++)
		{
			this.RainPrize.Add(int.Parse(array2[i]));
		}
		this.StartRain = ((array.Length <= 1) ? 0 : int.Parse(array[1]));
		this.RainCount = new int[(array.Length <= 2) ? 0 : (array.Length - 2)];
		for (int j = 0; j < this.RainCount.Length; j++)
		{
			this.RainCount[j] = int.Parse(array[j + 2]);
		}
		this.RainTurn = 0;
	}

	private void DoRainPrize(object sender, EventArgs d)
	{
		// Each subscription serves one rain only.
		InGameManager.EndOfMoveRocket -= new EventHandler(this.DoRainPrize);
		if (InGameManager.endOfGame || this.RainPrize == null || this.RainPrize.Count < 2)
		{
			return;
		}
		if (UnityEngine.Random.Range(0, 100) >= this.RainPrize[this.RainPrize.Count - 1])
		{
			return;
		}
		int num = 1;
		int num2 = 1;
		if (this.RainCount != null && this.RainCount.Length > 0)
		{
			num = this.RainCount[0];
			num2 = this.RainCount[this.RainCount.Length - 1];
		}
		int num3 = UnityEngine.Random.Range(num, num2 + 1);
		List<GemScript> list = new List<GemScript>();
		for (int k = 0; k < this.brojKolona; k++)
		{
			for (int l = 0; l < this.brojVrsta; l++)
			{
				GemScript gemScript = this.glavnaMatrica[k, l];
				if (gemScript != null && !gemScript.markedForDestroy && !gemScript.vecProverena && !gemScript.krecemSe && gemScript.tipLoptice.GemType == GemTypeEnum.Normal)
				{
					list.Add(gemScript);
				}
			}
		}
		// The prize ids of the rain are used only while its gems are painted; the level's own
		// prize list stays as it was.
		List<int> prizeItemId = this.PrizeItemId;
		this.PrizeItemId = this.RainPrize.GetRange(0, this.RainPrize.Count - 1);
		while (num3 > 0 && list.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, list.Count);
			GemScript gemScript2 = list[index];
			list.RemoveAt(index);
			gemScript2.OfarbajSe((int)gemScript2.tipLoptice.GemColor, (int)GemTypeEnum.Prize);
			num3--;
		}
		this.PrizeItemId = prizeItemId;
	}

	/// <summary>
	/// Drops destroyed pieces from the moving list. A piece destroyed without leaving the list
	/// (Bomb2, Bomb5, a swapped special) would otherwise hold the board forever.
	/// </summary>
	private void CheckNullBrojLopticaKo()
	{
		if (InGameManager.brojLopticaKojeSeKrecu == null)
		{
			return;
		}
		for (int i = InGameManager.brojLopticaKojeSeKrecu.Count - 1; i >= 0; i--)
		{
			if (!InGameManager.brojLopticaKojeSeKrecu[i])
			{
				InGameManager.brojLopticaKojeSeKrecu.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Stall recovery: entries that are gone, no longer moving, or can never move (canDrop off)
	/// are taken out of the moving list, and a hole check is asked for.
	/// </summary>
	private void CheckLopticeKojeSeKrecu()
	{
		bool flag = false;
		for (int i = InGameManager.brojLopticaKojeSeKrecu.Count - 1; i >= 0; i--)
		{
			GemScript gemScript = InGameManager.brojLopticaKojeSeKrecu[i];
			if (!gemScript || !gemScript.krecemSe)
			{
				InGameManager.brojLopticaKojeSeKrecu.RemoveAt(i);
				flag = true;
			}
			else if (!gemScript.canDrop)
			{
				gemScript.krecemSe = false;
				gemScript.lanacUspesan = false;
				gemScript.vecProverena = false;
				gemScript.redniBrojUlancu = -1;
				InGameManager.brojLopticaKojeSeKrecu.RemoveAt(i);
				flag = true;
			}
		}
		if (flag)
		{
			this.proveriRupe = true;
		}
	}

	public void EnableMake()
	{
		// Making a SpecialSuper stays off while one is on the board.
		if (this.numberOfSpecial > 0)
		{
			return;
		}
		if (this.HolderMake)
		{
			SpriteRenderer component = this.HolderMake.GetComponent<SpriteRenderer>();
			if (component)
			{
				component.sprite = this.makeActiveSprite;
			}
		}
	}

	public void DisableMake()
	{
		if (this.HolderMake)
		{
			SpriteRenderer component = this.HolderMake.GetComponent<SpriteRenderer>();
			if (component)
			{
				component.sprite = this.makeUnactiveSprite;
			}
		}
	}

	/// <summary>
	/// Whether swapping the two cells is a move: both hold live movable pieces, and either a swap
	/// tool is active, a SpecialSuper is involved, the pair is a special combination that
	/// PronadjiLanceSmall fires, or the swap lines up a chain through one of the two cells.
	/// </summary>
	private bool checkLanac(Vector2 selekcija, Vector2 selekcija2)
	{
		int num = (int)selekcija.x;
		int num2 = (int)selekcija.y;
		int num3 = (int)selekcija2.x;
		int num4 = (int)selekcija2.y;
		if (num < 0 || num >= this.brojKolona || num2 < 0 || num2 >= this.brojVrsta || num3 < 0 || num3 >= this.brojKolona || num4 < 0 || num4 >= this.brojVrsta || (num == num3 && num2 == num4))
		{
			return false;
		}
		GemScript gemScript = this.glavnaMatrica[num, num2];
		GemScript gemScript2 = this.glavnaMatrica[num3, num4];
		if (gemScript == null || gemScript2 == null || gemScript.markedForDestroy || gemScript2.markedForDestroy)
		{
			return false;
		}
		if (!gemScript.tipLoptice.Movable() || !gemScript2.tipLoptice.Movable())
		{
			return false;
		}
		if (this.m_PropToolsState == PropToolsEnum.SwapSoFar || this.m_PropToolsState == PropToolsEnum.SwapBorder)
		{
			return true;
		}
		GemTypeEnum gemType = gemScript.tipLoptice.GemType;
		GemTypeEnum gemType2 = gemScript2.tipLoptice.GemType;
		if (gemScript.tipLoptice.IsSpecial() && (gemScript2.tipLoptice.IsSpecial() || gemScript2.tipLoptice.GemColor != GemColorEnum.Black))
		{
			return true;
		}
		if (gemScript2.tipLoptice.IsSpecial() && gemScript.tipLoptice.GemColor != GemColorEnum.Black)
		{
			return true;
		}
		bool flag = gemType == GemTypeEnum.SpecialHorizontal || gemType == GemTypeEnum.SpecialVertical;
		bool flag2 = gemType2 == GemTypeEnum.SpecialHorizontal || gemType2 == GemTypeEnum.SpecialVertical;
		if ((flag || gemType == GemTypeEnum.SpecialCross || gemType == GemTypeEnum.Bomb) && (flag2 || gemType2 == GemTypeEnum.SpecialCross || gemType2 == GemTypeEnum.Bomb) && !(flag && gemType2 == GemTypeEnum.SpecialCross) && !(flag2 && gemType == GemTypeEnum.SpecialCross))
		{
			return true;
		}
		return this.LanacPosleZamene(num, num2, gemScript2, num3, num4, gemScript) || this.LanacPosleZamene(num3, num4, gemScript, num, num2, gemScript2);
	}

	/// <summary>
	/// Counts the run through (x, y) as if nova stood there and stara stood at (x2, y2).
	/// </summary>
	private bool LanacPosleZamene(int x, int y, GemScript nova, int x2, int y2, GemScript stara)
	{
		for (int i = 0; i < 2; i++)
		{
			int num = (i != 0) ? 0 : 1;
			int num2 = (i != 0) ? 1 : 0;
			int num3 = 1;
			for (int j = -1; j <= 1; j += 2)
			{
				int num4 = x + num * j;
				int num5 = y + num2 * j;
				while (num4 >= 0 && num4 < this.brojKolona && num5 >= 0 && num5 < this.brojVrsta)
				{
					GemScript gemScript = (num4 != x2 || num5 != y2) ? this.glavnaMatrica[num4, num5] : stara;
					if (gemScript == null || gemScript.markedForDestroy || gemScript.vecProverena || gemScript.tipLoptice != nova.tipLoptice)
					{
						break;
					}
					num3++;
					num4 += num * j;
					num5 += num2 * j;
				}
			}
			if (num3 >= this.potrebanBrZaLanac)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Compares a row run with a column run. -42: they do not cross. Otherwise the index of the
	/// crossing cell in the first list: plus 1000 when a run of five or more is involved (a
	/// SpecialSuper is made there), as it is when an L or T of shorter runs makes a bomb.
	/// PronadjiLance keeps a run once for each of its cells; a run that already went into a chain
	/// this pass crosses nothing again.
	/// </summary>
	private int CheckLOrT(List<Vector2> prvaLista, List<Vector2> drugaLista)
	{
		if (prvaLista == null || drugaLista == null || prvaLista.Count < this.potrebanBrZaLanac || drugaLista.Count < this.potrebanBrZaLanac || this.LanacUzet(prvaLista) || this.LanacUzet(drugaLista))
		{
			return -42;
		}
		for (int i = 0; i < prvaLista.Count; i++)
		{
			for (int j = 0; j < drugaLista.Count; j++)
			{
				if (prvaLista[i] == drugaLista[j])
				{
					if (prvaLista.Count >= 5 || drugaLista.Count >= 5)
					{
						return 1000 + i;
					}
					return i;
				}
			}
		}
		return -42;
	}

	private bool LanacUzet(List<Vector2> lista)
	{
		foreach (Vector2 polje in lista)
		{
			GemScript gemScript = this.glavnaMatrica[(int)polje.x, (int)polje.y];
			if (gemScript == null || gemScript.markedForDestroy || gemScript.vecProverena)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// New pieces drop in from above everywhere except on boards that must be cleared
	/// (StepByStep) or that are fed from below (Earth).
	/// </summary>
	private bool FallRevive()
	{
		return this.tipNivoa != GameTypes.ActivityStepByStep && this.tipNivoa != GameTypes.ActivityEarth;
	}

	/// <summary>
	/// Finds what falls into the empty cell (x, y), searching straight up first (through portals
	/// and DeadMoveThrough cells) and sliding diagonally past blockers, targetDirection side
	/// first. Results, as PopuniTablu2 reads them:
	/// "sx:sy|x1:y1|...": the piece at (sx, sy), or the one on its way there, walks the listed
	/// cells and then the target;
	/// "cx:NemaLoptice|...": nothing to move, a new piece enters above column cx; each listed cell
	/// is one below the waypoint it stands for, as PopuniTablu2 adds one row to them;
	/// "DEADEND": the cell cannot be reached.
	/// </summary>
	private string TransferToFindPathToFall3(int x, int y, int targetDirection)
	{
		List<Vector2> list = new List<Vector2>();
		bool[,] posecena = new bool[this.brojKolona, this.brojVrsta];
		int num = this.TraziPutNagore(x, y, (targetDirection >= 0) ? 1 : -1, list, posecena);
		if (num == 0)
		{
			return "DEADEND";
		}
		// list runs from the target up to the source or to the top cell.
		list.Reverse();
		StringBuilder stringBuilder = new StringBuilder();
		if (num == 1)
		{
			for (int i = 0; i < list.Count - 1; i++)
			{
				if (i > 0)
				{
					stringBuilder.Append("|");
				}
				stringBuilder.Append((int)list[i].x).Append(":").Append((int)list[i].y);
			}
			return stringBuilder.ToString();
		}
		stringBuilder.Append((int)list[0].x).Append(":NemaLoptice");
		stringBuilder.Append("|").Append((int)list[0].x).Append(":").Append((int)list[0].y);
		for (int j = 0; j < list.Count - 1; j++)
		{
			stringBuilder.Append("|").Append((int)list[j].x).Append(":").Append((int)list[j].y - 1);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// 0 nothing reachable, 1 a piece found (last in put), 2 the top of the board reached (last in
	/// put is the top cell).
	/// </summary>
	private int TraziPutNagore(int x, int y, int smer, List<Vector2> put, bool[,] posecena)
	{
		put.Add(new Vector2((float)x, (float)y));
		posecena[x, y] = true;
		int num = x;
		int num2 = y + 1;
		bool flag = false;
		if (this.transferEndPos[x, y] != -1)
		{
			// A portal exit is fed only from its entry cell.
			flag = true;
			for (int i = 0; i < this.brojKolona; i++)
			{
				for (int j = 0; j < this.brojVrsta; j++)
				{
					if (this.transferBeginPos[i, j] == this.transferEndPos[x, y])
					{
						num = i;
						num2 = j;
						flag = false;
					}
				}
			}
		}
		else if (num2 >= this.brojVrsta)
		{
			return 2;
		}
		else if (this.transferBeginPos[num, num2] != -1)
		{
			// Pieces on a portal entry leave through the portal, not downwards.
			flag = true;
		}
		if (!flag && !posecena[num, num2])
		{
			int num3 = this.StanjePolja(num, num2);
			if (num3 == 1)
			{
				put.Add(new Vector2((float)num, (float)num2));
				return 1;
			}
			if (num3 == 0 || num3 == 2)
			{
				int num4 = this.TraziPutNagore(num, num2, smer, put, posecena);
				if (num4 != 0)
				{
					return num4;
				}
			}
		}
		for (int k = 0; k < 2; k++)
		{
			int num5 = x + ((k != 0) ? (-smer) : smer);
			int num6 = y + 1;
			if (num5 < 0 || num5 >= this.brojKolona || num6 >= this.brojVrsta || posecena[num5, num6] || this.transferBeginPos[num5, num6] != -1)
			{
				continue;
			}
			int num7 = this.StanjePolja(num5, num6);
			if (num7 == 1)
			{
				put.Add(new Vector2((float)num5, (float)num6));
				return 1;
			}
			if (num7 == 0 || num7 == 2)
			{
				int num8 = this.TraziPutNagore(num5, num6, smer, put, posecena);
				if (num8 != 0)
				{
					return num8;
				}
			}
		}
		put.RemoveAt(put.Count - 1);
		return 0;
	}

	/// <summary>
	/// 0 empty, 1 a piece that can fall (or one already on its way into this cell), 2 a
	/// DeadMoveThrough cell pieces fall through, 3 blocked.
	/// </summary>
	private int StanjePolja(int x, int y)
	{
		GemScript gemScript = this.glavnaMatrica[x, y];
		if (gemScript == null || gemScript.markedForDestroy)
		{
			if (this.maybeHave[x, y] != null)
			{
				// A dying piece still in the matrix would be taken instead of the incoming one.
				return (gemScript != null) ? 3 : 1;
			}
			return 0;
		}
		if (gemScript.tipLoptice.GemType == GemTypeEnum.DeadMoveThrough)
		{
			return 2;
		}
		if (gemScript.canDrop && (!gemScript.tipLoptice.IsLikeStone() || (this.tipNivoa == GameTypes.ActivitySnowSlide && gemScript.tipLoptice.gemType != GemTypeEnum.Dead)))
		{
			return 1;
		}
		return 3;
	}

	/// <summary>
	/// Clears one row. brojLinije 1 is the line of the piece at pozition, which is left to its own
	/// handling; 2 and 3 are the side lines of a combination and clear their whole row.
	/// kombinacija: the combination already played its sound. Plain pieces score mnozilac times
	/// their value, summed at pozition.
	/// </summary>
	public void DestroyHorizontal(Vector2 pozition, int brojLinije, bool kombinacija, float mnozilac)
	{
		int num = (int)pozition.x;
		int num2 = (int)pozition.y;
		if (num2 < 0 || num2 >= this.brojVrsta)
		{
			return;
		}
		this.ZvukLinije(num, num2, kombinacija);
		ParticleSystem bljesak = (brojLinije != 2) ? this.bljesakHorizontalna3 : this.bljesakHorizontalna2;
		if (brojLinije == 1 || !bljesak)
		{
			this.PlayRowOrColumnBlast(pozition, 0, this.brojKolona - 1, true, brojLinije);
		}
		else
		{
			bljesak.transform.localPosition = new Vector3(pozition.x * 70f + this.brojLRSym, pozition.y * 70f + this.brojUDSym, 0f);
			bljesak.Play();
		}
		int num3 = 0;
		for (int i = 0; i < this.brojKolona; i++)
		{
			if (i != num || brojLinije != 1)
			{
				num3 += this.UnistiPolje(i, num2, Mathf.Abs(i - num), mnozilac);
			}
		}
		this.PoeniEksplozije(pozition, num3);
	}

	public void DestroyVertical(Vector2 pozition, int brojLinije, bool kombinacija, float mnozilac)
	{
		int num = (int)pozition.x;
		int num2 = (int)pozition.y;
		if (num < 0 || num >= this.brojKolona)
		{
			return;
		}
		this.ZvukLinije(num, num2, kombinacija);
		ParticleSystem bljesak = (brojLinije != 2) ? this.bljesakVertikalna3 : this.bljesakVertikalna2;
		if (brojLinije == 1 || !bljesak)
		{
			this.PlayRowOrColumnBlast(pozition, 0, this.brojVrsta - 1, false, brojLinije);
		}
		else
		{
			bljesak.transform.localPosition = new Vector3(pozition.x * 70f + this.brojLRSym, pozition.y * 70f + this.brojUDSym, 0f);
			bljesak.Play();
		}
		int num3 = 0;
		for (int i = 0; i < this.brojVrsta; i++)
		{
			if (i != num2 || brojLinije != 1)
			{
				num3 += this.UnistiPolje(num, i, Mathf.Abs(i - num2), mnozilac);
			}
		}
		this.PoeniEksplozije(pozition, num3);
	}

	public void DestroyHorizontalAndVertical(Vector2 pozition, int brojLinije)
	{
		this.DestroyHorizontal(pozition, brojLinije, false, 1.5f);
		this.DestroyVertical(pozition, brojLinije, true, 1.5f);
	}

	/// <summary>
	/// The 3x3 blast of a bomb. On the first of its two blasts (prvaEksplozija) the bomb stays and
	/// is flagged to go off again once the board has refilled.
	/// </summary>
	public void DestroyBomb(Vector2 pozition, bool kombinacija, bool prvaEksplozija)
	{
		int num = (int)pozition.x;
		int num2 = (int)pozition.y;
		this.EfekatBombe(pozition, kombinacija);
		int num3 = 0;
		for (int i = num - 1; i <= num + 1; i++)
		{
			for (int j = num2 - 1; j <= num2 + 1; j++)
			{
				if (i != num || j != num2)
				{
					num3 += this.UnistiPolje(i, j, 1, 2f);
				}
			}
		}
		if (prvaEksplozija && num >= 0 && num < this.brojKolona && num2 >= 0 && num2 < this.brojVrsta && this.glavnaMatrica[num, num2] != null)
		{
			GemScript gemScript = this.glavnaMatrica[num, num2];
			gemScript.destroyBombAgain = true;
			// A bomb that does not fall is set going in place; the old path would walk it back up.
			gemScript.Path = null;
			gemScript.targetPolozajUmatrici = gemScript.polozajUmatrici;
			gemScript.smerKretanja = new Vector2(0f, -1f);
		}
		this.PoeniEksplozije(pozition, num3);
	}

	/// <summary>
	/// The virgo skill piece: a 5x5 blast.
	/// </summary>
	public void DestroyBomb2(Vector2 pozition)
	{
		int num = (int)pozition.x;
		int num2 = (int)pozition.y;
		this.EfekatBombe(pozition, false);
		int num3 = 0;
		for (int i = num - 2; i <= num + 2; i++)
		{
			for (int j = num2 - 2; j <= num2 + 2; j++)
			{
				if (i != num || j != num2)
				{
					num3 += this.UnistiPolje(i, j, 1, 3f);
				}
			}
		}
		this.PoeniEksplozije(pozition, num3);
	}

	/// <summary>
	/// The Cancer skill piece: the piece and its four neighbours, five cells.
	/// </summary>
	public void DestroyBomb5(Vector2 pozition)
	{
		int num = (int)pozition.x;
		int num2 = (int)pozition.y;
		this.EfekatBombe(pozition, false);
		int num3 = 0;
		num3 += this.UnistiPolje(num - 1, num2, 1, 2f);
		num3 += this.UnistiPolje(num + 1, num2, 1, 2f);
		num3 += this.UnistiPolje(num, num2 - 1, 1, 2f);
		num3 += this.UnistiPolje(num, num2 + 1, 1, 2f);
		this.PoeniEksplozije(pozition, num3);
	}

	/// <summary>
	/// A SpecialSuper set off by a line, a blast or the end of the level (not by a swap) clears
	/// every piece of one colour picked at random from the colours on the board.
	/// </summary>
	public void DestroySuper()
	{
		List<GemColorEnum> list = new List<GemColorEnum>();
		for (int i = 0; i < this.brojKolona; i++)
		{
			for (int j = 0; j < this.brojVrsta; j++)
			{
				GemScript gemScript = this.glavnaMatrica[i, j];
				if (gemScript != null && !gemScript.markedForDestroy && !gemScript.vecProverena && !gemScript.tipLoptice.IsDead() && gemScript.tipLoptice.GemColor != GemColorEnum.White && gemScript.tipLoptice.GemColor != GemColorEnum.Black && !list.Contains(gemScript.tipLoptice.GemColor))
				{
					list.Add(gemScript.tipLoptice.GemColor);
				}
			}
		}
		if (list.Count == 0)
		{
			return;
		}
		GemColorEnum gemColorEnum = list[UnityEngine.Random.Range(0, list.Count)];
		if (SoundManager.soundOn)
		{
			this.soundDestroySuper.PlayOneShot(this.soundDestroySuper.clip);
		}
		int num = 1;
		for (int k = 0; k < this.brojKolona; k++)
		{
			for (int l = 0; l < this.brojVrsta; l++)
			{
				GemScript gemScript2 = this.glavnaMatrica[k, l];
				if (gemScript2 != null && !gemScript2.markedForDestroy && !gemScript2.vecProverena && !gemScript2.tipLoptice.IsDead() && gemScript2.tipLoptice.GemColor == gemColorEnum)
				{
					gemScript2.vecProverena = true;
					base.StartCoroutine(this.specialSuperXiaochu(gemScript2, num++));
				}
			}
		}
	}

	/// <summary>
	/// A cleared piece that counts for a goal flies into that goal's jar, where BEZI counts it. On
	/// ActivityRocket levels every cleared piece flies to the emo counter.
	/// </summary>
	public void CollectStuff(GemScript gem)
	{
		if (gem == null || this.collectCandy == null || this.collectCandy.Length == 0)
		{
			return;
		}
		if (this.tipNivoa == GameTypes.ActivityRocket)
		{
			base.StartCoroutine(this.BEZI(this.LetecaLoptica(gem).transform, this.poz_collect[5], 0, 0));
			return;
		}
		GemTypeEnum gemType = gem.tipLoptice.GemType;
		for (int i = 0; i < this.collectCandy.Length && i < 5; i++)
		{
			if (!this.collectCandy[i].GetActive() || this.collectCandy[i].GetFinish() || this.collectCandy[i].GetNum() <= 0)
			{
				continue;
			}
			bool flag;
			switch (this.collectCandy[i].GetCollectType())
			{
			case CollectTypeEnum.All:
			case CollectTypeEnum.Gem:
				flag = (gem.tipLoptice.GemColor == this.collectCandy[i].GetColor());
				break;
			case CollectTypeEnum.Rocket:
				flag = (gemType == GemTypeEnum.Rocket);
				break;
			case CollectTypeEnum.Stone:
				flag = gem.tipLoptice.IsStone();
				break;
			case CollectTypeEnum.Bomb:
				flag = (gemType == GemTypeEnum.Bomb);
				break;
			case CollectTypeEnum.SpecialSuper:
				flag = (gemType == GemTypeEnum.SpecialSuper);
				break;
			case CollectTypeEnum.SpecialHorizontal:
				flag = (gemType == GemTypeEnum.SpecialHorizontal);
				break;
			case CollectTypeEnum.SpecialVertical:
				flag = (gemType == GemTypeEnum.SpecialVertical);
				break;
			case CollectTypeEnum.SpecialVerticalOrSpecialHorizontal:
				flag = (gemType == GemTypeEnum.SpecialHorizontal || gemType == GemTypeEnum.SpecialVertical);
				break;
			default:
				flag = false;
				break;
			}
			if (flag)
			{
				base.StartCoroutine(this.BEZI(this.LetecaLoptica(gem).transform, this.poz_collect[i], i, 0));
				return;
			}
		}
	}

	/// <summary>
	/// The same count for a piece that leaves the board another way: turned into a special, the
	/// first blast of a bomb, the skill bombs, or a swapped special removed directly.
	/// </summary>
	public void CollectStuff2(GemScript gem)
	{
		this.CollectStuff(gem);
	}

	/// <summary>
	/// Clearing a piece of the player's own sign fills the skill bar by one (CandyEff).
	/// </summary>
	public void CollectEnergy(GemScript gem)
	{
		if (gem == null || this.NOaddEnergy || InGameManager.IsActivity)
		{
			return;
		}
		if (gem.tipLoptice.GemColor != (GemColorEnum)elSingleton<Player>.Instance.m_constellation)
		{
			return;
		}
		if (elSingleton<Player>.Instance.GetItemCount(19) > 0u || elSingleton<Player>.Instance.m_Energy >= elSingleton<Player>.Instance.m_EnergyCount)
		{
			return;
		}
		gem.CollectCandyEffect();
	}

	/// <summary>
	/// A copy of the piece that only flies (no input, no board logic).
	/// </summary>
	private GemScript LetecaLoptica(GemScript gem)
	{
		GemScript component = (UnityEngine.Object.Instantiate(this.lopticaObjekat) as GameObject).GetComponent<GemScript>();
		component.name = "CollectBEZI";
		component.transform.parent = this.lopticeHolder;
		component.polozajUmatrici = gem.polozajUmatrici;
		component.targetPolozajUmatrici = gem.polozajUmatrici;
		component.krecemSe = false;
		component.Path = null;
		component.OfarbajSe((int)gem.tipLoptice.GemColor);
		component.sprtRenderer[1].spriteName = gem.sprtRenderer[1].spriteName;
		component.sprtRenderer[0].depth = 31;
		component.sprtRenderer[1].depth = 31;
		component.gameObject.collider.enabled = false;
		component.IsBack = true;
		component.ReSetPosAndScale(0f);
		return component;
	}

	/// <summary>
	/// Takes the piece at (i, j) into a blast: stones, ice and mystic pieces lose a layer, other
	/// pieces join the clearing chain with index redniBroj. Returns the points it adds to the
	/// blast total; special pieces score on their own.
	/// </summary>
	private int UnistiPolje(int i, int j, int redniBroj, float mnozilac)
	{
		if (i < 0 || i >= this.brojKolona || j < 0 || j >= this.brojVrsta)
		{
			return 0;
		}
		GemScript gemScript = this.glavnaMatrica[i, j];
		if (gemScript == null || gemScript.markedForDestroy || gemScript.vecProverena || gemScript.tipLoptice.GemType == GemTypeEnum.DropDown || gemScript.tipLoptice.IsDead())
		{
			return 0;
		}
		if (gemScript.tipLoptice.IsStone())
		{
			gemScript.BreakStone();
			return 0;
		}
		if (gemScript.tipLoptice.GemType == GemTypeEnum.Frozen || gemScript.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || gemScript.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
		{
			gemScript.UnFreeze();
			return 0;
		}
		if (gemScript.tipLoptice.GemType == GemTypeEnum.Mystical)
		{
			gemScript.UnMystical();
			return 0;
		}
		if (gemScript.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
		{
			gemScript.UnFreezeBomb();
			return 0;
		}
		if (gemScript.tipLoptice.GemType == GemTypeEnum.Contagious || gemScript.tipLoptice.GemType == GemTypeEnum.FrozenContagious)
		{
			this.destroyedContagious = true;
		}
		int result = 0;
		if (this.NoMultiple(gemScript.tipLoptice.GemType))
		{
			this.AddPoints(gemScript.polozajUmatrici, gemScript.pointValue, gemScript.tipLoptice.VratiBoju(), false, false, true);
		}
		else
		{
			result = (int)(gemScript.pointValue * mnozilac);
		}
		gemScript.ubijaCrna = true;
		gemScript.krecemSe = true;
		gemScript.lanacUspesan = true;
		gemScript.redniBrojUlancu = redniBroj;
		gemScript.vecProverena = true;
		InGameManager.brojLopticaKojeSeKrecu.Add(gemScript);
		return result;
	}

	private void ZvukLinije(int x, int y, bool kombinacija)
	{
		// soundPusten marks a piece whose combination already played its own sound.
		if (kombinacija || !SoundManager.soundOn)
		{
			return;
		}
		if (x >= 0 && x < this.brojKolona && y >= 0 && y < this.brojVrsta && this.glavnaMatrica[x, y] != null && this.glavnaMatrica[x, y].soundPusten)
		{
			return;
		}
		this.soundDestroyStriped.PlayOneShot(this.soundDestroyStriped.clip);
	}

	private void EfekatBombe(Vector2 pozition, bool kombinacija)
	{
		int num = (int)pozition.x;
		int num2 = (int)pozition.y;
		bool flag = num >= 0 && num < this.brojKolona && num2 >= 0 && num2 < this.brojVrsta && this.glavnaMatrica[num, num2] != null && this.glavnaMatrica[num, num2].soundPusten;
		if (SoundManager.soundOn && !kombinacija && !flag)
		{
			this.soundDestroyBomb.PlayOneShot(this.soundDestroyBomb.clip);
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(this.bljesakBomba.gameObject) as GameObject;
		gameObject.transform.parent = this.localHolder.transform;
		gameObject.transform.localPosition = new Vector3(pozition.x * 70f + this.brojLRSym, pozition.y * 70f + this.brojUDSym, 0f);
		gameObject.particleSystem.Play();
		UnityEngine.Object.Destroy(gameObject, 1.5f);
		this.CameraShake("cameraShake02");
	}

	private void PoeniEksplozije(Vector2 pozition, int poeni)
	{
		if (poeni != 0)
		{
			this.AddPoints(pozition, (float)poeni, Color.white, true, true, false);
		}
		this.proveriRupe = true;
	}
}
