/*
 * Runs the active player's constellation skill as a Unity coroutine on the board held in
 * glavnaMatrica. UseProperSkill stores Player.Instance.m_constellation in CurProperState and asks
 * Player.Instance.UseProperSkill() whether the skill may run. If it may, a switch on that index
 * shows the skill_name banner and spawns timed effect prefabs under lopticeHolder. It then picks
 * target cells by colour, fixed rows or columns, or the bounds of the filled area. Targets are
 * broken, unfrozen, or flagged and queued into brojLopticaKojeSeKrecu and scored with AddPoints;
 * Pisces recolours gems instead, and Aquarius hands an effect to DoAquarTime. proveriRupe is
 * raised after any run that got past UseProperSkill, and CurProperState goes back to -1 whether or
 * not the skill ran.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class InGameManager : MonoBehaviour
{

    /// <summary>
    /// Must be driven with StartCoroutine, since all pacing comes from WaitForSeconds yields. One
    /// run lasts several seconds and reads the live board again after each wait, so the board can
    /// change between picking targets and acting on them; most branches filter again, but some
    /// reuse the cells they stored.
    /// </summary>
    public IEnumerator UseProperSkill()
    {
        // Set before UseProperSkill is asked, so CurProperState holds the skill index across every
        // yield of this run. It is reset to -1 at the end even when the skill is refused.
        CurProperState = Player.Instance.m_constellation;
        // Scratch reference reused by every branch for the gem being handled at that moment; its
        // value carries no meaning from one branch to the next.
        GemScript script = null;
        // When this returns false the switch is skipped and only CurProperState is reset. A
        // CurProperState outside 0 to 11 matches no case, yet still reaches proveriRupe.
        if (Player.Instance.UseProperSkill())
        {
            // Most cases follow the same rhythm: show skill_name with its localized label for one
            // second, spawn effect prefabs under lopticeHolder that destroy themselves after a few
            // seconds, wait, pick targets, then change or queue them. Effect x positions use first
            // index * 70 + brojLRSym and y positions use second index * 70 + brojUDSym, so 70 * 4
            // puts an effect on the cell at index 4, 4.
            switch (CurProperState)
            {
                // Two-colour clear: every live gem of either of two randomly picked colours is
                // hit.
                case 0:
                    skill_name.SetActive(true);

                    skill_label.text = LanguageManager.baiyangskill;
                    yield return new  WaitForSeconds(1);
                    skill_name.SetActive(false);
                    // The main effect is scheduled to destroy itself after five seconds, so it
                    // outlives the two-second wait below and stays on screen while the gems are
                    // cleared.
                    GameObject Aries01 = Instantiate(skill_Aries) as GameObject;
                    Aries01.transform.parent = lopticeHolder;
                    // Example: 70 * 4 gives 280, so the effect sits at x = 280 + brojLRSym and y =
                    // 280 + brojUDSym.
                    Aries01.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                    Aries01.transform.localScale = new Vector3(512, 512, 512);
                    Destroy(Aries01,5.0f);
                    
                    yield return  new WaitForSeconds(2);

                    // UnityEngine.Random.Range with int bounds excludes the upper bound, so each
                    // pick comes from brojassembly[0] through brojassembly[brojRazlBoja - 1].
                    var colorXiao_1 = brojassembly[UnityEngine.Random.Range(0, brojRazlBoja)];
                    var colorXiao_2 = brojassembly[UnityEngine.Random.Range(0, brojRazlBoja)];
                    // Re-rolls both picks until they differ, so it only ends if that range of
                    // brojassembly holds at least two distinct colours. Example: with three
                    // distinct entries, each pass exits with chance 2/3.
                    while(colorXiao_1 == colorXiao_2)
                    {
                        colorXiao_1 = brojassembly[UnityEngine.Random.Range(0, brojRazlBoja)];
                        colorXiao_2 = brojassembly[UnityEngine.Random.Range(0, brojRazlBoja)];
                    }
                    // The first pass only draws: it fires a trail from the index 4, 4 position to
                    // each matching gem and changes no gem state.
                    for (int i = 0; i < brojKolona; ++i)
                    {
                        for (var j = 0; j < brojVrsta; ++j)
                        {
                            // A GemScript reference converts to false when it is null or its
                            // object has been destroyed, so empty cells are skipped. Gems already
                            // marked for destroy or already flagged vecProverena are left out,
                            // which keeps a gem from being handled twice.
                            if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false)
                            {
                                // The gem is kept if its GemColor equals either picked colour; all
                                // others are passed over.
                                if (glavnaMatrica[i, j].tipLoptice.GemColor !=colorXiao_1 && glavnaMatrica[i, j].tipLoptice.GemColor != colorXiao_2  )
                                    continue;
                                script = glavnaMatrica[i, j];
                                var frompos = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                                FlayEff(skill_Aries_tuowei, frompos, script.transform.localPosition);
                            }
                        }
                    }

                    // After this wait the board is scanned again with the same filter rather than
                    // reusing the first pass. The hit set therefore reflects changes made during
                    // the wait and can differ from the gems that got trails.
                    yield return  new WaitForSeconds(1);
                    // Only this branch numbers its queued gems. redniBrojUlancu gets 0, 1, 2 and
                    // so on in scan order, with the first index in the outer loop.
                    int counter = 0;
                    for (int i = 0; i < brojKolona; ++i)
                    {
                        for (var j = 0; j < brojVrsta; ++j)
                        {
                            if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false)
                            {
                                if (glavnaMatrica[i, j].tipLoptice.GemColor != colorXiao_1 && glavnaMatrica[i, j].tipLoptice.GemColor != colorXiao_2)
                                    continue;
                                script = glavnaMatrica[i, j];

                                // Destroyable gems are either broken, when they are stones, or
                                // queued for clearing. Stones are not queued or scored here.
                                if (script.tipLoptice.Destroyable())
                                {
                                    if (glavnaMatrica[i, j].tipLoptice.IsStone())
                                    {
                                        script.BreakStone();
                                        continue;
                                    }

                                    if (glavnaMatrica[i, j].vecProverena == false)
                                    {
                                        // Setting vecProverena to true makes the filter above
                                        // reject this gem on any later visit during the same
                                        // skill. Each gem is therefore added to
                                        // brojLopticaKojeSeKrecu and scored at most once.
                                        glavnaMatrica[i, j].krecemSe = true;
                                        glavnaMatrica[i, j].lanacUspesan = true;
                                        glavnaMatrica[i, j].vecProverena = true;
                                        // Example: if three gems qualify, the first one found gets
                                        // 0, the last gets 2, and counter ends at 3.
                                        glavnaMatrica[i, j].redniBrojUlancu = counter++;

                                        brojLopticaKojeSeKrecu.Add(glavnaMatrica[i, j]);
                                        // Scores the gem at queue time through AddPoints, using
                                        // its polozajUmatrici, pointValue and the colour returned
                                        // by VratiBoju.
                                        AddPoints(glavnaMatrica[i, j].polozajUmatrici, glavnaMatrica[i, j].pointValue, glavnaMatrica[i, j].tipLoptice.VratiBoju());
                                    }
                                }
                                else
                                {
                                    // Non-destroyable gems are handled by type. The three frozen
                                    // types get UnFreeze, Mystical gets UnMystical, and
                                    // FrozenKillerBomb gets UnFreezeBomb. Any other
                                    // non-destroyable type is left as it is.
                                    if (script.tipLoptice.GemType == GemTypeEnum.Frozen || script.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || script.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
                                    {
                                        script.UnFreeze();
                                        continue;
                                    }

                                    if (script.tipLoptice.GemType == GemTypeEnum.Mystical)
                                    {
                                        script.UnMystical();
                                        continue;
                                    }

                                    if (script.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
                                    {
                                        script.UnFreezeBomb();
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Column sweep: the cells at first index 4 and 5 are hit, one row at a time.
                case 1:
                    skill_name.SetActive(true);

                    skill_label.text = LanguageManager.tianchenskill;
                    yield return new WaitForSeconds(1);
                    skill_name.SetActive(false);
                    // Two effects, skill_LibraH and skill_LibraV, share the index 4, 4 position
                    // and both destroy themselves after five seconds.
                    GameObject goH = Instantiate(skill_LibraH) as GameObject;
                    goH.transform.parent = lopticeHolder;
                    goH.transform.localScale = new Vector3(512, 512, 512);
                    goH.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                    GameObject goV = Instantiate(skill_LibraV) as GameObject;
                    goV.transform.parent = lopticeHolder;
                    goV.transform.localScale = new Vector3(512, 512, 512);
                    goV.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                    Destroy(goH, 5.0f);
                    Destroy(goV, 5.0f);

                    yield return new WaitForSeconds(1);

                    // ProperSkillSubjoin runs as a separate coroutine next to the sweep. This
                    // method does not wait for it.
                    StartCoroutine(ProperSkillSubjoin());
                    // The outer loop walks the second index so that the 0.2 second yield at its
                    // end paces the sweep. Example: with brojVrsta of 9 the sweep takes 1.8
                    // seconds.
                    for (var j = 0; j < brojVrsta; j++)
                    {
                        // First index 4 and 5 are fixed, so glavnaMatrica needs at least six
                        // entries on that axis for these reads to stay in range.
                        for (int i = 4; i <=5; ++i)
                        {
                            // Unlike the two-colour branch, this filter also skips gems whose
                            // tipLoptice reports IsDead.
                            if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false)
                            {
                                script = glavnaMatrica[i, j];
                                if (script.tipLoptice.Destroyable())
                                {
                                    if (glavnaMatrica[i, j].tipLoptice.IsStone())
                                    {
                                        script.BreakStone();
                                        continue;
                                    }

                                    if (glavnaMatrica[i, j].vecProverena == false)
                                    {
                                        glavnaMatrica[i, j].krecemSe = true;
                                        glavnaMatrica[i, j].lanacUspesan = true;
                                        glavnaMatrica[i, j].vecProverena = true;
                                        brojLopticaKojeSeKrecu.Add(glavnaMatrica[i, j]);
                                        AddPoints(glavnaMatrica[i, j].polozajUmatrici, glavnaMatrica[i, j].pointValue, glavnaMatrica[i, j].tipLoptice.VratiBoju());
                                    }
                                }
                                else
                                {
                                    if (script.tipLoptice.GemType == GemTypeEnum.Frozen || script.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || script.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
                                    {
                                        script.UnFreeze();
                                        continue;
                                    }

                                    if (script.tipLoptice.GemType == GemTypeEnum.Mystical)
                                    {
                                        script.UnMystical();
                                        continue;
                                    }

                                    if (script.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
                                    {
                                        script.UnFreezeBomb();
                                        continue;
                                    }
                                }
                            }
                        }
                        // The yield sits inside the row loop, so gems in later rows are read fresh
                        // when their turn comes.
                        yield return new WaitForSeconds(0.2f);
                    }
                    break;
                // Row clear: the rows first_t, first_t + 1, last_t - 1 and last_t are hit. The
                // bounds come from cells that are empty or hold a gem not reporting IsDead.
                case 2:
                    {
                        skill_name.SetActive(true);

                        skill_label.text = LanguageManager.shiziskill;
                        yield return new WaitForSeconds(1);
                        skill_name.SetActive(false);
                        // first_t starts at 9 and last_t at 0; the scan moves them to the smallest
                        // and largest second index j that qualifies. Example: if only rows 2
                        // through 7 qualify, first_t ends at 2 and last_t at 7.
                        int first_t = 9;
                        int last_t = 0;
                        for (int i = 0; i < brojKolona; ++i)
                        {
                            for (int j = 0; j < brojVrsta; ++j)
                            {
                                // A null cell passes this test, so empty cells widen the bounds
                                // just as live gems do. Only cells holding an IsDead gem are
                                // ignored.
                                if (glavnaMatrica[i, j] == null || !glavnaMatrica[i, j].tipLoptice.IsDead())
                                {
                                    if (first_t >= j)
                                    {
                                        first_t = j;
                                    }
                                    if (j > last_t)
                                    {
                                        last_t = j;
                                    }
                                }
                            }
                        }
                        GameObject goT = Instantiate(skill_LeoT) as GameObject;
                        goT.transform.parent = lopticeHolder;
                        goT.transform.localScale = new Vector3(512, 512, 512);
                        // The top effect sits half a cell below row last_t and the bottom effect
                        // half a cell above row first_t. Example: last_t of 8 gives y = 560 - 35 +
                        // brojUDSym = 525 + brojUDSym.
                        goT.transform.localPosition = new Vector3(70 * 4 + brojLRSym, last_t * 70 - 0.5f * 70 + brojUDSym, 0.0f);
                        GameObject goD = Instantiate(skill_LeoD) as GameObject;
                        goD.transform.parent = lopticeHolder;
                        goD.transform.localScale = new Vector3(512, 512, 512);
                        goD.transform.localPosition = new Vector3(70 * 4 + brojLRSym, first_t * 70 + 0.5f * 70 + brojUDSym, 0.0f);
                        Destroy(goT, 5.0f);
                        Destroy(goD, 5.0f);

                        // Both edge effects have been on screen for 1.5 seconds before any gem is
                        // touched.
                        yield return new WaitForSeconds(1.5f);
                        for (int i = 0; i < brojKolona; ++i)
                        {
                            for (var j = 0; j < brojVrsta; ++j)
                            {
                                // Only four row indices pass. Example: first_t 0 and last_t 8 hit
                                // rows 0, 1, 7 and 8. first_t 3 and last_t 4 collapse to rows 3
                                // and 4 only, because each cell is visited once in this loop.
                                if (j != first_t && j != first_t + 1 && j != last_t && j != last_t -1)
                                {
                                    continue;
                                }
                                if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false)
                                {
                                    script = glavnaMatrica[i, j];

                                    if (script.tipLoptice.Destroyable())
                                    {
                                        if (glavnaMatrica[i, j].tipLoptice.IsStone())
                                        {
                                            script.BreakStone();
                                            continue;
                                        }

                                        if (glavnaMatrica[i, j].vecProverena == false)
                                        {
                                            glavnaMatrica[i, j].krecemSe = true;
                                            glavnaMatrica[i, j].lanacUspesan = true;
                                            glavnaMatrica[i, j].vecProverena = true;
                                            brojLopticaKojeSeKrecu.Add(glavnaMatrica[i, j]);
                                            AddPoints(glavnaMatrica[i, j].polozajUmatrici, glavnaMatrica[i, j].pointValue, glavnaMatrica[i, j].tipLoptice.VratiBoju());
                                        }
                                    }
                                    else
                                    {
                                        if (script.tipLoptice.GemType == GemTypeEnum.Frozen || script.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || script.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
                                        {
                                            script.UnFreeze();
                                            continue;
                                        }

                                        if (script.tipLoptice.GemType == GemTypeEnum.Mystical)
                                        {
                                            script.UnMystical();
                                            continue;
                                        }

                                        if (script.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
                                        {
                                            script.UnFreezeBomb();
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    break;
                // Column clear that mirrors the row clear. It hits first, first + 1, last - 1 and
                // last along the first index, with the bounds built from cells that are empty or
                // not IsDead.
                case 3:
                    skill_name.SetActive(true);

                    skill_label.text = LanguageManager.sheshouskill;
                    yield return new WaitForSeconds(1);
                    skill_name.SetActive(false);

                    {
                        // Example: if every cell qualifies on a board with brojKolona of 9, first
                        // ends at 0 and last at 8, so columns 0, 1, 7 and 8 are hit.
                        int first = 9;
                        int last = 0;
                        for (int i = 0; i < brojKolona; ++i)
                        {
                            for (int j = 0; j < brojVrsta; ++j)
                            {
                                if (glavnaMatrica[i, j] == null || !glavnaMatrica[i, j].tipLoptice.IsDead())
                                {
                                    if (first >= i)
                                    {
                                        first = i;
                                    }
                                    if (i > last)
                                    {
                                        last = i;
                                    }
                                }
                            }
                        }

                        {
                            GameObject gol = Instantiate(skill_sagittariusL) as GameObject;
                            gol.transform.parent = lopticeHolder;
                            // Both arrow effects sit at second index 0, one on column first and
                            // one on column last.
                            gol.transform.localPosition = new Vector3(first * 70 + brojLRSym, 0 * 70 + brojUDSym, 0.0f);
                            gol.transform.localScale = new Vector3(512, 512, 512);
                            Destroy(gol, 5.0f);

                            GameObject gor = Instantiate(skill_sagittariusR) as GameObject;
                            gor.transform.parent = lopticeHolder;
                            gor.transform.localPosition = new Vector3(last * 70 + brojLRSym, 0 * 70 + brojUDSym, 0.0f);
                            gor.transform.localScale = new Vector3(512, 512, 512);
                            Destroy(gor, 5.0f);
                        }
                        yield return new WaitForSeconds(1);

                        for (int i = 0; i < brojKolona; ++i)
                        {
                            for (var j = 0; j < brojVrsta; ++j)
                            {
                                // A cell is skipped unless its first index is one of the four
                                // chosen columns.
                                if (i != first && i != first + 1 && i != last && i != last-1)
                                {
                                    continue;
                                }
                                if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false)
                                {
                                    script = glavnaMatrica[i, j];

                                    if (script.tipLoptice.Destroyable())
                                    {
                                        if (glavnaMatrica[i, j].tipLoptice.IsStone())
                                        {
                                            script.BreakStone();
                                            continue;
                                        }

                                        if (glavnaMatrica[i, j].vecProverena == false)
                                        {
                                            glavnaMatrica[i, j].krecemSe = true;
                                            glavnaMatrica[i, j].lanacUspesan = true;
                                            glavnaMatrica[i, j].vecProverena = true;
                                            brojLopticaKojeSeKrecu.Add(glavnaMatrica[i, j]);
                                            AddPoints(glavnaMatrica[i, j].polozajUmatrici, glavnaMatrica[i, j].pointValue, glavnaMatrica[i, j].tipLoptice.VratiBoju());
                                        }
                                    }
                                    else
                                    {
                                        if (script.tipLoptice.GemType == GemTypeEnum.Frozen || script.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || script.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
                                        {
                                            script.UnFreeze();
                                            continue;
                                        }

                                        if (script.tipLoptice.GemType == GemTypeEnum.Mystical)
                                        {
                                            script.UnMystical();
                                            continue;
                                        }

                                        if (script.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
                                        {
                                            script.UnFreezeBomb();
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    break;
                // Shuffle, then clear one colour. This runs only while no shuffle is in progress
                // and potezDozvoljen is true. Otherwise nothing happens in this case, yet
                // proveriRupe is still raised below.
                case 4:
                    if (!shuffling && potezDozvoljen)
                    {

                        skill_name.SetActive(true);

                        skill_label.text = LanguageManager.shuangziskill;
                        yield return new WaitForSeconds(1);
                        skill_name.SetActive(false);
                        // This effect keeps unit scale, unlike most effects here, which are set to
                        // 512, and it lives for eight seconds.
                        GameObject gol = Instantiate(skill_Gemini) as GameObject;
                        gol.transform.parent = lopticeHolder;
                        gol.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                        gol.transform.localScale = new Vector3(1, 1, 1);
                        Destroy(gol, 8.0f);

                        yield return new WaitForSeconds(1);
                        // ShuffleBoard is started by its string name. The loop below polls
                        // shuffling every 0.01 seconds and falls through at once if the flag is
                        // already false when first checked.
                        StartCoroutine("ShuffleBoard");
                        yield return new WaitForSeconds(0.5f);
                        while (shuffling)
                        {
                            yield return new WaitForSeconds(0.01f);
                        }

                        // Targets are gathered only after the shuffle loop ends, so they reflect
                        // the shuffled layout.
                        List<GemScript> gemList = new List<GemScript>();
                        for (int i = 0; i < brojKolona; ++i)
                        {
                            for (var j = 0; j < brojVrsta; ++j)
                            {
                                if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false)
                                {
                                    // Only gems whose GemColor is Gemini are kept. Their trails
                                    // start from the index 0, 0 position rather than from the
                                    // centre.
                                    if (glavnaMatrica[i, j].tipLoptice.GemColor != GemColorEnum.Gemini)
                                        continue;

                                    script = glavnaMatrica[i, j];
                                    gemList.Add(glavnaMatrica[i, j]);
                                    var frompos = new Vector3(0 * 70 + brojLRSym, 0 * 70 + brojUDSym, 0.0f);
                                    FlayEff(skill_Gemini_tuowei, frompos, script.transform.localPosition);
                                }
                            }
                        }

                        // The list is kept for the next two stages, so the same gems get lines and
                        // are later cleared.
                        yield return new WaitForSeconds(2);

                        // Links consecutive gems in scan order: gem i - 1 to gem i, with a cell
                        // marker on gem i. Example: three gems give two lines, with markers on the
                        // second and third gems and none on the first.
                        for (int i = 1; i < gemList.Count; ++i)
                        {
                            GameObject gol1 = Instantiate(skill_Gemini_lianxian) as GameObject;
                            GameObject gol2 = Instantiate(skill_Gemini_cell) as GameObject;

                            gol1.transform.parent = lopticeHolder;
                            gol2.transform.parent = lopticeHolder;

                            gol1.transform.localPosition = new Vector3(0, 0, 0);
                            gol1.transform.localScale = new Vector3(1, 1, 1);
                            gol2.transform.localPosition = gemList[i].transform.localPosition;
                            gol2.transform.localScale = new Vector3(512, 512, 512);
                            // The LineRenderer is read from the spawned prefab and receives
                            // exactly two points, so the skill_Gemini_lianxian prefab must carry
                            // that component.
                            var line = gol1.GetComponent<LineRenderer>();
                            var Position1 = new Vector3(gemList[i - 1].transform.localPosition.x, gemList[i - 1].transform.localPosition.y, 1f);
                            var Position2 = new Vector3(gemList[i].transform.localPosition.x, gemList[i].transform.localPosition.y, 1f);
                            line.SetPosition(0, Position1);
                            line.SetPosition(1, Position2);

                            Destroy(gol1, 1.5f);
                            Destroy(gol2, 1.5f);
                        }

                        yield return new WaitForSeconds(1);
                        // Clears the list gathered about three seconds earlier without running the
                        // board filter again. Only vecProverena is checked before a gem is queued.
                        for (int i = 0; i < gemList.Count; ++i)
                        {
                            script = gemList[i];
                            if (script.tipLoptice.Destroyable())
                            {
                                if (script.tipLoptice.IsStone())
                                {
                                    script.BreakStone();
                                    continue;
                                }

                                if (script.vecProverena == false)
                                {
                                    script.krecemSe = true;
                                    script.lanacUspesan = true;
                                    script.vecProverena = true;

                                    // Each queued Gemini gem also gets a one-second hit effect at
                                    // its position.
                                    GameObject gol2 = Instantiate(skill_Gemini_hit) as GameObject;
                                    gol2.transform.parent = lopticeHolder;
                                    gol2.transform.localPosition = gemList[i].transform.localPosition;
                                    gol2.transform.localScale = new Vector3(1, 1, 1);
                                    Destroy(gol2, 1);

                                    brojLopticaKojeSeKrecu.Add(script);
                                    AddPoints(script.polozajUmatrici, script.pointValue, script.tipLoptice.VratiBoju());
                                }
                            }
                            else
                            {
                                if (script.tipLoptice.GemType == GemTypeEnum.Frozen || script.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || script.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
                                {
                                    script.UnFreeze();
                                    continue;
                                }

                                if (script.tipLoptice.GemType == GemTypeEnum.Mystical)
                                {
                                    script.UnMystical();
                                    continue;
                                }

                                if (script.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
                                {
                                    script.UnFreezeBomb();
                                    continue;
                                }
                            }
                        }
                    }
                    break;
                // Aquarius does not touch glavnaMatrica here. It plays two timed effects and then
                // hands a third effect to DoAquarTime.
                case 5:
                    skill_name.SetActive(true);

                    skill_label.text = LanguageManager.shuipingskill;
                    yield return new WaitForSeconds(1);
                    skill_name.SetActive(false);

                    {
                        GameObject gol = Instantiate(skill_aquarius_bingjing) as GameObject;
                        gol.transform.parent = lopticeHolder;
                        gol.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                        gol.transform.localScale = new Vector3(1, 1, 1);
                        Destroy(gol, 5.0f);
                    }
                    // The first effect is still alive when the second one spawns 1.7 seconds
                    // later, so the two overlap on screen.
                    yield return new WaitForSeconds(1.7f);

                    {
                        GameObject go2 = Instantiate(skill_aquarius_fengbao) as GameObject;
                        go2.transform.parent = lopticeHolder;
                        go2.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                        go2.transform.localScale = new Vector3(1, 1, 1);
                        Destroy(go2, 5.0f);
                    }
                    yield return new WaitForSeconds(2.5f);
                    // This effect is placed at poz_collect[3] rather than on the board centre, and
                    // it gets no timed Destroy here. It is passed to DoAquarTime, which runs on
                    // its own while this method goes on to finish.
                    GameObject go3 = Instantiate(skill_aquarius_bingdong) as GameObject;
                    go3.transform.parent = lopticeHolder;
                    go3.transform.localPosition = poz_collect[3];
                    go3.transform.localScale = new Vector3(512, 512, 512);
                    StartCoroutine(DoAquarTime(go3));

                    break;
                // Scorpio: every live scorpio-coloured gem is hit, plus up to 15 random
                // Normal-type gems of other colours.
                case 6:
                    {
                        skill_name.SetActive(true);

                        skill_label.text = LanguageManager.tianxieskill;
                        yield return new WaitForSeconds(1);
                        skill_name.SetActive(false);

                        {
                            GameObject gol = Instantiate(skill_scorpio) as GameObject;
                            gol.transform.parent = lopticeHolder;
                            gol.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                            gol.transform.localScale = new Vector3(512, 512, 512);
                            Destroy(gol, 5.0f);
                        }
                        yield return new WaitForSeconds(2);
                        // XiaoList is the random pool and XiaoList1 collects the final targets.
                        // Both store cell indices as (i, j) pairs in a Vector2.
                        List<Vector2> XiaoList = new List<Vector2>();
                        {
                            var XiaoList1 = new List<Vector2>();
                            for (int i = 0; i < brojKolona; ++i)
                            {
                                for (int j = 0; j < brojVrsta; ++j)
                                {
                                    if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false)
                                    {
                                        // Scorpio-coloured gems become targets whatever their
                                        // type. Other gems join the pool only when their type is
                                        // Normal.
                                        if (glavnaMatrica[i, j].tipLoptice.GemColor == GemColorEnum.scorpio)
                                        {
                                            XiaoList1.Add(new Vector2(i, j));
                                        }
                                        else if (glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.Normal)
                                        {
                                            XiaoList.Add(new Vector2(i, j));
                                        }
                                    }
                                }
                            }

                            // Draws without replacement: each pick is removed from the pool, so no
                            // cell is chosen twice. Example: a pool of 20 gives 15 targets, while
                            // a pool of 6 gives all 6 and the loop breaks on the seventh pass.
                            for (int i = 0; i < 15; ++i)
                            {
                                if (XiaoList.Count <= 0)
                                {
                                    break;
                                }
                                int idx = UnityEngine.Random.Range(0, XiaoList.Count);
                                Vector2 vec2 = XiaoList[idx];
                                XiaoList1.Add(vec2);
                                XiaoList.RemoveAt(idx);
                            }
                            // Every target, including the scorpio-coloured ones, gets a cell
                            // effect flown from the centre.
                            for (int k = 0; k < XiaoList1.Count; ++k)
                            {
                                // Indices come back from float Vector2 fields. The cast truncates,
                                // which returns the exact value because the fields were stored
                                // from ints.
                                script = glavnaMatrica[(int)XiaoList1[k].x, (int)XiaoList1[k].y];
                                var frompos = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                                FlayEff(skill_scorpio_cell, frompos, script.transform.localPosition);
                            }
                            yield return new WaitForSeconds(1);

                            // Targets are read back from glavnaMatrica after the wait without
                            // applying the filter again.
                            for (int j = 0; j < XiaoList1.Count; ++j)
                            {
                                script = glavnaMatrica[(int)XiaoList1[j].x, (int)XiaoList1[j].y];

                                // Uses an else-if chain instead of continue, so the hit effect
                                // below spawns on every target, including broken stones, unfrozen
                                // gems and gems that were already flagged.
                                if (script.tipLoptice.Destroyable())
                                {
                                    if (script.tipLoptice.IsStone())
                                    {
                                        script.BreakStone();
                                    }
                                    else if (script.vecProverena == false)
                                    {
                                        script.krecemSe = true;
                                        script.lanacUspesan = true;
                                        script.vecProverena = true;

                                        brojLopticaKojeSeKrecu.Add(script);
                                        AddPoints(script.polozajUmatrici, script.pointValue, script.tipLoptice.VratiBoju());
                                    }
                                }
                                else
                                {
                                    if (script.tipLoptice.GemType == GemTypeEnum.Frozen || script.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || script.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
                                    {
                                        script.UnFreeze();
                                    }
                                    else if (script.tipLoptice.GemType == GemTypeEnum.Mystical)
                                    {
                                        script.UnMystical();
                                    }
                                    else if (script.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
                                    {
                                        script.UnFreezeBomb();
                                    }
                                }
                                // The hit effect is only positioned and keeps the prefab's own
                                // scale; it destroys itself after two seconds.
                                GameObject gol2 = Instantiate(skill_scorpio_hit) as GameObject;
                                gol2.transform.parent = lopticeHolder;
                                gol2.transform.localPosition = script.transform.localPosition;
                                Destroy(gol2, 2.0f);
                            }
                        }
                    }
                    break;
                // Virgo: up to two Normal virgo-coloured gems are hit, one from each half of the
                // board where possible.
                case 7:
                    {
                        skill_name.SetActive(true);

                        skill_label.text = LanguageManager.chunvskill;
                        yield return new WaitForSeconds(1);
                        skill_name.SetActive(false);
                        {
                            GameObject go = Instantiate(skill_virgo) as GameObject;
                            go.transform.parent = lopticeHolder;
                            go.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                            go.transform.localScale = new Vector3(512, 512, 512);
                            Destroy(go, 5.0f);
                        }
                        yield return new WaitForSeconds(1.5f);
                        List<Vector2> XiaoListL = new List<Vector2>();
                        List<Vector2> XiaoListR = new List<Vector2>();
                        // The left half is first index 0 to brojKolona / 2 - 1 and the right half
                        // is the rest, so integer division puts a middle column on the right.
                        // Example: brojKolona of 9 gives left 0 to 3 and right 4 to 8.
                        for (int i = 0; i < brojKolona / 2; ++i)
                        {
                            for (int j = 0; j < brojVrsta; ++j)
                            {
                                if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false && glavnaMatrica[i, j].tipLoptice.GemColor == GemColorEnum.virgo && glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.Normal)
                                {
                                    XiaoListL.Add(new Vector2(i, j));
                                }
                            }
                        }
                        for (int i = brojKolona / 2; i < brojKolona; ++i)
                        {
                            for (int j = 0; j < brojVrsta; ++j)
                            {
                                if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false && glavnaMatrica[i, j].tipLoptice.GemColor == GemColorEnum.virgo && glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.Normal)
                                {
                                    XiaoListR.Add(new Vector2(i, j));
                                }
                            }
                        }
                        {
                            var XiaoList1 = new List<Vector2>();
                            // The first pick prefers the left half and falls back to the right
                            // one. The second pick prefers the right half and falls back to the
                            // left one. Example: left 3 and right 0 gives two left gems; left 0
                            // and right 1 gives a single gem, because the first pick empties the
                            // right list.
                            if (XiaoListL.Count > 0)
                            {
                                int idx = UnityEngine.Random.Range(0, XiaoListL.Count);
                                Vector2 vec2 = XiaoListL[idx];
                                XiaoList1.Add(vec2);
                                XiaoListL.RemoveAt(idx);
                                script = glavnaMatrica[(int)vec2.x, (int)vec2.y];
                                var frompos = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                                FlayEff(skill_virgo_cell, frompos, script.transform.localPosition);
                            } else if (XiaoListR.Count > 0)
                            { 
                                int idx = UnityEngine.Random.Range(0, XiaoListR.Count);
                                Vector2 vec2 = XiaoListR[idx];
                                XiaoList1.Add(vec2);
                                XiaoListR.RemoveAt(idx);
                                script = glavnaMatrica[(int)vec2.x, (int)vec2.y];
                                var frompos = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                                FlayEff(skill_virgo_cell, frompos, script.transform.localPosition);
                            }

                            // Each pick is removed from its list, so the second pick can never
                            // repeat the first.
                            if (XiaoListR.Count > 0)
                            {
                                int idx = UnityEngine.Random.Range(0, XiaoListR.Count);
                                Vector2 vec2 = XiaoListR[idx];
                                XiaoList1.Add(vec2);
                                XiaoListR.RemoveAt(idx);
                                script = glavnaMatrica[(int)vec2.x, (int)vec2.y];
                                var frompos = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                                FlayEff(skill_virgo_cell, frompos, script.transform.localPosition);
                            }else if (XiaoListL.Count > 0)
                            {
                                int idx = UnityEngine.Random.Range(0, XiaoListL.Count);
                                Vector2 vec2 = XiaoListL[idx];
                                XiaoList1.Add(vec2);
                                XiaoListL.RemoveAt(idx);
                                script = glavnaMatrica[(int)vec2.x, (int)vec2.y];
                                var frompos = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                                FlayEff(skill_virgo_cell, frompos, script.transform.localPosition);
                            }

                            yield return new WaitForSeconds(1);

                            // These targets skip the Destroyable and type handling that the other
                            // branches use. Each one gets OfarbajSe(7, 27) before it is flagged,
                            // queued and scored.
                            for (int i = 0; i < XiaoList1.Count; ++i)
                            {
                                var u = XiaoList1[i];
                                script = glavnaMatrica[(int)u.x, (int)u.y];
                                {
                                    glavnaMatrica[(int)u.x, (int)u.y].OfarbajSe(7, 27);

                                    script.krecemSe = true;
                                    script.lanacUspesan = true;
                                    script.vecProverena = true;

                                    GameObject go = Instantiate(skill_virgo_hit) as GameObject;
                                    go.transform.parent = lopticeHolder;
                                    go.transform.localPosition = script.transform.localPosition;
                                    go.transform.localScale = new Vector3(512, 512, 512);
                                    Destroy(go, 5.0f);

                                    brojLopticaKojeSeKrecu.Add(script);
                                    AddPoints(script.polozajUmatrici, script.pointValue, script.tipLoptice.VratiBoju());
                                }
                            }
                        }
                    }

                    break;
                // Taurus: the fixed rows 3 to 6 are hit across every column.
                case 8:
                    {
                        skill_name.SetActive(true);

                        skill_label.text = LanguageManager.jinniuskill;
                        yield return new WaitForSeconds(1);
                        skill_name.SetActive(false);

                        {
                            GameObject gol = Instantiate(skill_Taurus) as GameObject;
                            gol.transform.parent = lopticeHolder;
                            gol.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                            gol.transform.localScale = new Vector3(512, 512, 512);
                            Destroy(gol, 6.0f);
                        }
                        yield return new WaitForSeconds(2);

                        // Second index 3 through 6 is fixed, so brojVrsta must be greater than 6
                        // for these reads to stay in range. No yield sits inside the loop, so all
                        // four rows are handled in one frame.
                        for (var j = 3; j <= 6; j++)
                        {
                            for (int i = 0; i < brojKolona; ++i)
                            {
                                if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false)
                                {
                                    script = glavnaMatrica[i, j];
                                    if (script.tipLoptice.Destroyable())
                                    {
                                        if (script.tipLoptice.IsStone())
                                        {
                                            script.BreakStone();
                                            continue;
                                        }

                                        if (script.vecProverena == false)
                                        {
                                            script.krecemSe = true;
                                            script.lanacUspesan = true;
                                            script.vecProverena = true;

                                            brojLopticaKojeSeKrecu.Add(script);
                                            AddPoints(script.polozajUmatrici, script.pointValue, script.tipLoptice.VratiBoju());
                                        }
                                    }
                                    else
                                    {
                                        if (script.tipLoptice.GemType == GemTypeEnum.Frozen || script.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || script.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
                                        {
                                            script.UnFreeze();
                                            continue;
                                        }

                                        if (script.tipLoptice.GemType == GemTypeEnum.Mystical)
                                        {
                                            script.UnMystical();
                                            continue;
                                        }

                                        if (script.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
                                        {
                                            script.UnFreezeBomb();
                                            continue;
                                        }
                                    }
                                }
                            }
                        }


                    }

                    break;
                // Cancer: every Normal cancer-coloured gem is linked to the centre and then hit.
                case 9:
                    {
                        skill_name.SetActive(true);

                        skill_label.text = LanguageManager.juxieskill;
                        yield return new WaitForSeconds(1);
                        skill_name.SetActive(false);
                        GameObject gol = Instantiate(skill_Cancer) as GameObject;
                        gol.transform.parent = lopticeHolder;
                        gol.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                        gol.transform.localScale = new Vector3(1, 1, 1);
                        Destroy(gol, 5.0f);

                        yield return new WaitForSeconds(2);

                        {
                            // This list only drives the lines and markers and goes out of scope
                            // before the gems are cleared.
                            List<GemScript> gemList = new List<GemScript>();
                            for (int i = 0; i < brojKolona; ++i)
                            {
                                for (var j = 0; j < brojVrsta; ++j)
                                {
                                    if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false && glavnaMatrica[i, j].tipLoptice.GemColor == GemColorEnum.Cancer && glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.Normal)
                                    {
                                        gemList.Add(glavnaMatrica[i, j]);
                                    }
                                }
                            }

                            // Unlike Gemini, every gem gets a line from the index 4, 4 position
                            // and a cell marker, so n gems give n lines and n markers.
                            for (int i = 0; i < gemList.Count; ++i)
                            {
                                GameObject gol1 = Instantiate(skill_Cancer_lianxian) as GameObject;
                                GameObject gol2 = Instantiate(skill_Cancer_cell) as GameObject;

                                gol1.transform.parent = lopticeHolder;
                                gol2.transform.parent = lopticeHolder;

                                gol1.transform.localPosition = new Vector3(0, 0, 0);
                                gol1.transform.localScale = new Vector3(1, 1, 1);
                                gol2.transform.localPosition = gemList[i].transform.localPosition;
                                gol2.transform.localScale = new Vector3(512, 512, 512);
                                var line = gol1.GetComponent<LineRenderer>();
                                var Position1 = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 1f);
                                var Position2 = new Vector3(gemList[i].transform.localPosition.x, gemList[i].transform.localPosition.y, 1f);
                                line.SetPosition(0, Position1);
                                line.SetPosition(1, Position2);

                                Destroy(gol1, 1.5f);
                                Destroy(gol2, 1.5f);
                            }
                        }
                        yield return new WaitForSeconds(1.5f);
                        // Targets are found by scanning the board again with the same filter
                        // rather than reusing gemList. Gems that changed during the 1.5 second
                        // wait drop out, and new matches are included.
                        for (int i = 0; i < brojKolona; ++i)
                        {
                            for (var j = 0; j < brojVrsta; ++j)
                            {
                                if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false && glavnaMatrica[i, j].tipLoptice.GemColor == GemColorEnum.Cancer && glavnaMatrica[i, j].tipLoptice.GemType == GemTypeEnum.Normal)
                                {
                                    script = glavnaMatrica[i, j];

                                    {
                                        // Calls OfarbajSe(9, 28) on each target before flagging,
                                        // queueing and scoring it. This branch has no Destroyable
                                        // or stone handling.
                                        glavnaMatrica[i, j].OfarbajSe(9, 28);

                                        script.krecemSe = true;
                                        script.lanacUspesan = true;
                                        script.vecProverena = true;

                                        GameObject gol1 = Instantiate(skill_Cancer_hit) as GameObject;

                                        gol1.transform.parent = lopticeHolder;
                                        gol1.transform.localPosition = script.transform.localPosition;
                                        gol1.transform.localScale = new Vector3(1, 1, 1);

                                        Destroy(gol1, 5.0f);

                                        brojLopticaKojeSeKrecu.Add(script);
                                        AddPoints(script.polozajUmatrici, script.pointValue, script.tipLoptice.VratiBoju());
                                    }
                                }
                            }
                        }
                    }

                    break;
                // Capricorn: the outer ring of the area bounded by cells that are empty or not
                // IsDead is hit.
                case 10:
                    {
                        skill_name.SetActive(true);

                        skill_label.text =  LanguageManager.mojieskill;
                        yield return new WaitForSeconds(1);
                        skill_name.SetActive(false);
                        

                        // Four bounds are tracked in one pass, with the same rule as the row and
                        // column clears. Example: on a 9 by 9 board where every cell qualifies,
                        // firstI and firstJ end at 0 and LastI and lastJ at 8.
                        int firstJ = 9;
                        int lastJ = 0;
                        int firstI = 9;
                        int LastI = 0;
                        for (int i = 0; i < brojKolona; ++i)
                        {
                            for (int j = 0; j < brojVrsta; ++j)
                            {
                                if (glavnaMatrica[i, j] == null || !glavnaMatrica[i, j].tipLoptice.IsDead())
                                {
                                    if (firstJ >= j)
                                    {
                                        firstJ = j;
                                    }
                                    if (j > lastJ)
                                    {
                                        lastJ = j;
                                    }
                                    if (firstI >= i)
                                    {
                                        firstI = i;
                                    }
                                    if (i > LastI)
                                    {
                                        LastI = i;
                                    }
                                }
                            }
                        }
                        {
                            GameObject go = Instantiate(skill_Capricornus) as GameObject;
                            go.transform.parent = lopticeHolder;
                            go.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                            go.transform.localScale = new Vector3(512, 512, 512);
                            // This wait sits between spawning and scheduling Destroy. The centre
                            // effect therefore lives about 6.5 seconds in all, and the four edge
                            // effects appear only after it.
                            yield return new WaitForSeconds(1.5f);
                            Destroy(go, 5.0f);
                        }
                        
                        // The four edge effects sit at the corners: top at the last column and row
                        // lastJ, bottom at column 0 and row firstJ, left at column firstI and the
                        // last row, right at column LastI and row 0.
                        GameObject got = Instantiate(skill_CapricornusT) as GameObject;
                        got.transform.parent = lopticeHolder;
                        got.transform.localPosition = new Vector3((brojKolona - 1) * 70 + brojLRSym, lastJ * 70 + brojUDSym, 0.0f);
                        got.transform.localScale = new Vector3(512, 512, 512);
                        Destroy(got, 5.0f);


                        GameObject god = Instantiate(skill_CapricornusD) as GameObject;
                        god.transform.parent = lopticeHolder;
                        god.transform.localPosition = new Vector3
                            (0 * 70 + brojLRSym, firstJ* 70 + brojUDSym, 0.0f);
                        god.transform.localScale = new Vector3(512, 512, 512);
                        Destroy(god, 5.0f);

                        {
                            GameObject gol = Instantiate(skill_CapricornusL) as GameObject;
                            gol.transform.parent = lopticeHolder;
                            gol.transform.localPosition = new Vector3(firstI * 70 + brojLRSym, (brojVrsta - 1) * 70 + brojUDSym, 0.0f);
                            gol.transform.localScale = new Vector3(512, 512, 512);
                            Destroy(gol, 5.0f);
                        }
                        {
                            GameObject gor = Instantiate(skill_CapricornusR) as GameObject;
                            gor.transform.parent = lopticeHolder;
                            gor.transform.localPosition = new Vector3(LastI * 70 + brojLRSym, 0 * 70 + brojUDSym, 0.0f);
                            gor.transform.localScale = new Vector3(512, 512, 512);
                            Destroy(gor, 5.0f);
                        }

                        yield return new WaitForSeconds(1);
                        for (int i = 0; i < brojKolona; ++i)
                        {
                            for (var j = 0; j < brojVrsta; ++j)
                            {
                                // A cell is kept if it lies on any of the four bound lines.
                                // Example: with bounds 0 and 8 on both axes, the 32 outer cells of
                                // a 9 by 9 board are hit and the inner 49 are not.
                                if (i != firstI && i != LastI && j != firstJ && j != lastJ)
                                {
                                    continue;
                                }
                                if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false)
                                {
                                    script = glavnaMatrica[i, j];

                                    if (script.tipLoptice.Destroyable())
                                    {
                                        if (script.tipLoptice.IsStone())
                                        {
                                            script.BreakStone();
                                            continue;
                                        }

                                        if (script.vecProverena == false)
                                        {
                                            script.krecemSe = true;
                                            script.lanacUspesan = true;
                                            script.vecProverena = true;

                                            brojLopticaKojeSeKrecu.Add(script);
                                            AddPoints(script.polozajUmatrici, script.pointValue, script.tipLoptice.VratiBoju());
                                        }
                                    }
                                    else
                                    {
                                        if (script.tipLoptice.GemType == GemTypeEnum.Frozen || script.tipLoptice.GemType == GemTypeEnum.FrozenHorizontal || script.tipLoptice.GemType == GemTypeEnum.FrozenVertical)
                                        {
                                            script.UnFreeze();
                                            continue;
                                        }

                                        if (script.tipLoptice.GemType == GemTypeEnum.Mystical)
                                        {
                                            script.UnMystical();
                                            continue;
                                        }

                                        if (script.tipLoptice.GemType == GemTypeEnum.FrozenKillerBomb)
                                        {
                                            script.UnFreezeBomb();
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Pisces: the gems of two random colours are recoloured to Pisces instead of being
                // cleared.
                case 11:

                    skill_name.SetActive(true);

                    skill_label.text = LanguageManager.shuangyuskill;
                    yield return new WaitForSeconds(1);
                    skill_name.SetActive(false);
                    
                    {
                        GameObject go = Instantiate(skill_Pisces) as GameObject;
                        go.transform.parent = lopticeHolder;
                        go.transform.localPosition = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                        go.transform.localScale = new Vector3(1, 1, 1);
                        // The yield comes before Destroy is scheduled, so this effect lasts about
                        // seven seconds in all.
                        yield return new WaitForSeconds(2);
                        Destroy(go, 5.0f);
                    }
                    var color_1 = brojassembly[UnityEngine.Random.Range(0, brojRazlBoja)];
                    var color_2 = brojassembly[UnityEngine.Random.Range(0, brojRazlBoja)];
                    // Re-rolls until the two colours differ and neither is Pisces, Black or White.
                    // The loop only ends if brojassembly's first brojRazlBoja entries hold at
                    // least two other distinct colours.
                    while (color_1 == color_2 || color_1 == GemColorEnum.Pisces || color_2 == GemColorEnum.Pisces || color_1 == GemColorEnum.Black || color_1 == GemColorEnum.White || color_2 == GemColorEnum.Black || color_2 == GemColorEnum.White)
                    {
                        color_1 = brojassembly[UnityEngine.Random.Range(0, brojRazlBoja)];
                        color_2 = brojassembly[UnityEngine.Random.Range(0, brojRazlBoja)];
                    }

                    {
                        var pisces = new List<Vector2>();
                        for (int i = 0; i < brojKolona; ++i)
                        {
                            for (var j = 0; j < brojVrsta; ++j)
                            {
                                if (glavnaMatrica[i, j] && !glavnaMatrica[i, j].tipLoptice.IsDead() && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].vecProverena == false)
                                {
                                    // Stones are skipped, so this branch neither recolours nor
                                    // breaks them.
                                    if (glavnaMatrica[i, j].tipLoptice.IsStone())
                                        continue;
                                    if (glavnaMatrica[i, j].tipLoptice.GemColor != color_1 && glavnaMatrica[i, j].tipLoptice.GemColor != color_2)
                                        continue;
                                    if (glavnaMatrica[i, j].tipLoptice.GemColor == GemColorEnum.Black ||
                                        glavnaMatrica[i, j].tipLoptice.GemColor == GemColorEnum.White)
                                        continue;

                                    script = glavnaMatrica[i, j];
                                    // Cells are stored as indices and read back from glavnaMatrica
                                    // after the two second wait without applying the filter again.
                                    pisces.Add(new Vector2(i, j));
                                    var frompos = new Vector3(70 * 4 + brojLRSym, 70 * 4 + brojUDSym, 0.0f);
                                    FlayEff(skill_Pisces_tuowei, frompos, script.transform.localPosition);
                                }
                            }
                        }

                        yield return new WaitForSeconds(2);

                        for (int i = 0; i < pisces.Count; ++i)
                        {

                            script = glavnaMatrica[(int)pisces[i].x, (int)pisces[i].y];
                            GameObject go = Instantiate(skill_Pisces_cell) as GameObject;
                            go.transform.parent = lopticeHolder;
                            go.transform.localPosition = script.transform.localPosition;
                            go.transform.localScale = new Vector3(512, 512, 512);
                            Destroy(go, 2.0f);

                            // Writes tipLoptice.gemColor directly, while the filters above read
                            // GemColor. The first sprite renderer's spriteName is switched to
                            // SpritesColor[11]. Nothing is added to brojLopticaKojeSeKrecu or
                            // scored.
                            glavnaMatrica[(int)pisces[i].x, (int)pisces[i].y].tipLoptice.gemColor = GemColorEnum.Pisces;
                            glavnaMatrica[(int)pisces[i].x, (int)pisces[i].y].sprtRenderer[0].spriteName = SpritesColor[11];
                        }
                        // Two more seconds pass before proveriRupe is raised.
                        yield return new WaitForSeconds(2);
                    }

                    break;
            }
            // Raised once after any case, including Aquarius, Pisces and a skipped Gemini, none of
            // which queue gems in this method.
            proveriRupe = true;
        }
        // Reset whether or not UseProperSkill allowed the skill.
        CurProperState = -1;
        // Yields one last value before the coroutine ends; Unity treats a yielded value that is
        // not a yield instruction as a wait of one frame.
        yield return true;
    }
}
