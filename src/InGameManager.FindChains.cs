/*
 * Finds runs of three or more gems of one type on the glavnaMatrica grid, flags their gems for
 * removal and turns some of them into special gems. PronadjiLance scans every free cell and uses
 * PronadjiLanacRecursive to grow a horizontal and a vertical run from it. It keeps the longer run
 * if it has at least three gems and sorts all kept runs longest first. It then pairs each row run
 * with a column run that CheckLOrT reports against it and handles each pair as one combined match,
 * and finally handles the remaining runs alone. Flagged gems are collected in
 * brojLopticaKojeSeKrecu, and proveriRupe is raised only when some run was found.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class InGameManager : MonoBehaviour
{
    #region Pronadji Lance
    /// <summary>
    /// Walks one cell at a time from (selekcijaX, selekcijaY) in direction pravac, along x when
    /// poXOsi is true and along y otherwise. It appends each cell that is inside the grid,
    /// non-null, not markedForDestroy, not yet vecProverena and of type tipLopticeZaProveru. It
    /// stops at the first cell that fails any test, so only an unbroken stretch is collected.
    /// Example: from (3,2) with pravac 1 and poXOsi true it tries (3,2), (4,2), (5,2) and so on
    /// until a mismatch.
    /// </summary>
    private void PronadjiLanacRecursive(int selekcijaX, int selekcijaY, int dubina, int pravac, bool poXOsi, Gem tipLopticeZaProveru, int skupljeniBroj, List<Vector2> lista)
    {
        // The bounds tests come first, so the short-circuiting && never indexes glavnaMatrica
        // outside brojKolona by brojVrsta.
        if (selekcijaX >= 0 && selekcijaX < brojKolona && selekcijaY >= 0 && selekcijaY < brojVrsta && glavnaMatrica[selekcijaX, selekcijaY] != null && !glavnaMatrica[selekcijaX, selekcijaY].markedForDestroy && !glavnaMatrica[selekcijaX, selekcijaY].vecProverena && glavnaMatrica[selekcijaX, selekcijaY].tipLoptice == tipLopticeZaProveru)
        {
            // The cell is added before recursing, so list order follows the walk away from the
            // starting point.
            lista.Add(new Vector2(selekcijaX, selekcijaY));
            skupljeniBroj++;
            dubina++;
            // Only x moves on the x axis and only y otherwise. The same list instance is passed
            // down, so every level appends to one list.
            PronadjiLanacRecursive(!poXOsi ? selekcijaX : selekcijaX + pravac, poXOsi ? selekcijaY : selekcijaY + pravac, dubina, pravac, poXOsi, tipLopticeZaProveru, skupljeniBroj, lista);
        }
    }

    /// <summary>
    /// Relies on vecProverena being false for every gem that should be scanned. It sets that flag
    /// on each gem it marks, and later runs and scans in the same call read it.
    /// </summary>
    private void PronadjiLance()
    {
        // Both shared flags are reset on entry, whether or not a run is found.
        GemScript.moveEnd = false;
        bool boolChecked = false;
        proveriLance = false;

        // Each entry is one run, stored as grid positions: the starting cell first, then the cells
        // in the +1 direction, then those in the -1 direction. Example: scanning (2,0) where x
        // 1..3 of row 0 match gives (2,0),(3,0),(1,0), which is not left-to-right order.
        List<List<Vector2>> listaSvihLanacaMoguca = new List<List<Vector2>>();
        bool krecemSeSpecial = false;
        bool onemoguciSpecial = false;

        for (int i = 0; i < brojKolona; i++)
        {
            for (int j = 0; j < brojVrsta; j++)
            {
                // Every unflagged cell starts its own scan, and nothing is flagged during
                // scanning. A run of n gems is therefore stored n times, once from each member,
                // each copy starting at a different cell.
                if (glavnaMatrica[i, j] != null && !glavnaMatrica[i, j].markedForDestroy && !glavnaMatrica[i, j].vecProverena)
                {
                    krecemSeSpecial = false;
                    onemoguciSpecial = false;
                    // Every member of a run must have the same tipLoptice as this starting cell.
                    Gem tipLopticeZaProveru = glavnaMatrica[i, j].tipLoptice;

                    //PUNJENJE LISTI
                    //HORIZONTALNA
                    List<Vector2> listaHorizontalnaZaDodavanje = new List<Vector2> { new Vector2(i, j) };
                    // Each call starts one cell away from (i, j), because the starting cell is
                    // already in the list. The + side is collected before the - side.
                    PronadjiLanacRecursive(i + 1, j, 0, 1, true, tipLopticeZaProveru, 0, listaHorizontalnaZaDodavanje);
                    PronadjiLanacRecursive(i - 1, j, 0, -1, true, tipLopticeZaProveru, 0, listaHorizontalnaZaDodavanje);

                    //VERTIKALNA
                    List<Vector2> listaVertikanlaZaDodavanje = new List<Vector2> { new Vector2(i, j) };
                    PronadjiLanacRecursive(i, j + 1, 0, 1, false, tipLopticeZaProveru, 0, listaVertikanlaZaDodavanje);
                    PronadjiLanacRecursive(i, j - 1, 0, -1, false, tipLopticeZaProveru, 0, listaVertikanlaZaDodavanje);

                    // The longer direction wins. On a tie the vertical list is the one tested, so
                    // the crossing cell of a plus shape of three by three stores only its column
                    // run, while the other row members still store the row run.
                    if (listaHorizontalnaZaDodavanje.Count > listaVertikanlaZaDodavanje.Count)
                    {
                        if (listaHorizontalnaZaDodavanje.Count >= 3)
                        {
                            listaSvihLanacaMoguca.Add(listaHorizontalnaZaDodavanje);
                            // boolChecked records that at least one run of three or more exists.
                            // Without it the sorting, pairing, leftover phases and proveriRupe are
                            // all skipped.
                            boolChecked = true;
                        }
                    }
                    else
                    {
                        if (listaVertikanlaZaDodavanje.Count >= 3)
                        {
                            listaSvihLanacaMoguca.Add(listaVertikanlaZaDodavanje);
                            boolChecked = true;
                        }
                    }
                }
            }
        }

        if (boolChecked) //proveravamo da li smo uopste naisli na neki lanac
        {
            //sortiranje po duzini lanca
            int u = 0;
            // Selection sort in descending order of Count: for each position i it finds the
            // longest list at or after i and swaps it into i. Five-gem runs are therefore handled
            // before four-gem and three-gem runs. Lists of equal length may change their relative
            // order.
            for (int i = 0; i < listaSvihLanacaMoguca.Count - 1; i++)
            {
                u = i;
                for (int t = i + 1; t < listaSvihLanacaMoguca.Count; t++)
                {
                    if (listaSvihLanacaMoguca[t].Count > listaSvihLanacaMoguca[u].Count)
                    {
                        u = t;
                    }
                }
                List<Vector2> temp = listaSvihLanacaMoguca[i];
                listaSvihLanacaMoguca[i] = listaSvihLanacaMoguca[u];
                listaSvihLanacaMoguca[u] = temp;
            }

            // mainLoop is stepped back by hand after removals below, so it does not count the
            // entries already handled.
            for (int mainLoop = 0; mainLoop < listaSvihLanacaMoguca.Count; mainLoop++)
            {
                krecemSeSpecial = false;
                onemoguciSpecial = false;
                // specialObrisan belongs to one row run: once a gem of this run has been converted
                // in the 1000-or-more branch, no further conversion is tried for it.
                List<Vector2> azuriranaLista = listaSvihLanacaMoguca[mainLoop];
                bool specialObrisan = false;
                // Every stored list has at least three entries, so index 1 exists. Equal y for the
                // first two positions means the run lies along a row.
                Vector2 prva = azuriranaLista[0];
                Vector2 druga = azuriranaLista[1];
                // Only row runs start a pairing; column runs take part only as the partner
                // drugaLista.
                if (prva.y == druga.y)
                {
                    for (int k = 0; k < listaSvihLanacaMoguca.Count; k++)
                    {
                        krecemSeSpecial = false;
                        onemoguciSpecial = false;
                        List<Vector2> drugaLista = listaSvihLanacaMoguca[k];
                        Vector2 prvaA = drugaLista[0];
                        Vector2 drugaA = drugaLista[1];
                        if (prvaA.y != drugaA.y)
                        {
                            // The result is read three ways: 1000 or more is an index into
                            // azuriranaLista plus 1000; -42 makes this pair be skipped; any other
                            // value is used directly as an index into azuriranaLista.
                            int lopticeNaPresekuProvera = CheckLOrT(azuriranaLista, drugaLista);
                            if (lopticeNaPresekuProvera >= 1000)
                            {
                                // indexLanca numbers the gems of this combined match in the order
                                // they are marked. It is shared by both lists, so the column gems
                                // continue the row's numbering.
                                int indexLanca = 0;
                                bool bodoviDodati = false;
                                for (int i = 0; i < azuriranaLista.Count; i++)
                                {
                                    // Cells that became null or markedForDestroy since the scan
                                    // are skipped and get no number.
                                    if (glavnaMatrica[(int)azuriranaLista[i].x, (int)azuriranaLista[i].y] != null && !glavnaMatrica[(int)azuriranaLista[i].x, (int)azuriranaLista[i].y].markedForDestroy)
                                    {
                                        GemScript scriptaKojisePuniAsText = glavnaMatrica[(int)azuriranaLista[i].x, (int)azuriranaLista[i].y];
                                        #region SKALUPNI METAK
                                        // The cell at the index from CheckLOrT is tried first for
                                        // switchToSpecial. If it cannot be converted,
                                        // krecemSeSpecial passes the attempt to the next cell in
                                        // list order. This continues until specialObrisan shows
                                        // that one conversion happened.
                                        if (i == lopticeNaPresekuProvera - 1000 || krecemSeSpecial)
                                        {
                                            if (!specialObrisan)
                                            {
                                                // Conversion needs a gem that is neither special nor
                                                // special-minor, a level type other than
                                                // ActivityStepByStep, and JieSuaning false. A
                                                // converted gem is not marked to move, so it stays
                                                // on the board.
                                                if (!scriptaKojisePuniAsText.tipLoptice.IsSpecial() && !scriptaKojisePuniAsText.tipLoptice.IsSpecialMinor() && tipNivoa != GameTypes.ActivityStepByStep && !JieSuaning)
                                                {
                                                    scriptaKojisePuniAsText.switchToSpecial();
                                                    specialObrisan = true;
                                                    krecemSeSpecial = false;
                                                }
                                                else if (!scriptaKojisePuniAsText.tipLoptice.IsSpecial() || !scriptaKojisePuniAsText.dontDestroyThisTurn)
                                                {
                                                    Debug.Log("FFFFFFFFF" + k + "#" + i + "#" + mainLoop);
                                                    krecemSeSpecial = true;
                                                    // krecemSe, redniBrojUlancu, lanacUspesan and
                                                    // vecProverena are always set together, and the gem
                                                    // is queued in brojLopticaKojeSeKrecu. vecProverena
                                                    // keeps any later run in this call from taking the
                                                    // gem again.
                                                    scriptaKojisePuniAsText.krecemSe = true;
                                                    scriptaKojisePuniAsText.redniBrojUlancu = indexLanca++;
                                                    scriptaKojisePuniAsText.lanacUspesan = true;
                                                    scriptaKojisePuniAsText.vecProverena = true;
                                                    brojLopticaKojeSeKrecu.Add(scriptaKojisePuniAsText);
                                                }
                                                int dodaci = 0;
                                                // Points for both lists are added once per combined
                                                // match, on the first cell that reaches this block.
                                                // Gems whose GemType passes NoMultiple get their own
                                                // AddPoints call. The rest are summed into dodaci
                                                // and awarded in one call at the current cell.
                                                // Example: such gems worth 10, 20 and 30 give one
                                                // AddPoints with dodaci 60.
                                                if (!bodoviDodati)
                                                {
                                                    bodoviDodati = true;
                                                    foreach (Vector2 vec in azuriranaLista)
                                                    {
                                                        if (glavnaMatrica[(int)vec.x, (int)vec.y] != null && !glavnaMatrica[(int)vec.x, (int)vec.y].markedForDestroy)
                                                        {
                                                            if (NoMultiple(glavnaMatrica[(int)vec.x, (int)vec.y].tipLoptice.GemType))
                                                            {
                                                                AddPoints(glavnaMatrica[(int)vec.x, (int)vec.y].polozajUmatrici, glavnaMatrica[(int)vec.x, (int)vec.y].pointValue, glavnaMatrica[(int)vec.x, (int)vec.y].tipLoptice.VratiBoju(), false, false, true);
                                                            }
                                                            else
                                                            {
                                                                dodaci += (int)glavnaMatrica[(int)vec.x, (int)vec.y].pointValue;
                                                            }
                                                        }
                                                    }

                                                    foreach (Vector2 vec in drugaLista)
                                                    {
                                                        if (glavnaMatrica[(int)vec.x, (int)vec.y] != null && !glavnaMatrica[(int)vec.x, (int)vec.y].markedForDestroy)
                                                        {
                                                            if (NoMultiple(glavnaMatrica[(int)vec.x, (int)vec.y].tipLoptice.GemType))
                                                            {
                                                                AddPoints(glavnaMatrica[(int)vec.x, (int)vec.y].polozajUmatrici, glavnaMatrica[(int)vec.x, (int)vec.y].pointValue, glavnaMatrica[(int)vec.x, (int)vec.y].tipLoptice.VratiBoju(), false, false, true);
                                                            }
                                                            else
                                                            {
                                                                dodaci += (int)glavnaMatrica[(int)vec.x, (int)vec.y].pointValue;
                                                            }
                                                        }
                                                    }

                                                    AddPoints(scriptaKojisePuniAsText.polozajUmatrici, dodaci, scriptaKojisePuniAsText.tipLoptice.VratiBoju(), true, true, false);
                                                }
                                                // continue skips the normal marking below, so the
                                                // cell just handled is not marked twice and
                                                // indexLanca does not advance twice for it.
                                                continue;
                                            }
                                        }
                                        #endregion
                                        // Ordinary members of the row: gems already vecProverena
                                        // from an earlier match, or flagged dontDestroyThisTurn,
                                        // are left as they are.
                                        if (!scriptaKojisePuniAsText.vecProverena && !scriptaKojisePuniAsText.dontDestroyThisTurn)
                                        {
                                            scriptaKojisePuniAsText.krecemSe = true;
                                            scriptaKojisePuniAsText.redniBrojUlancu = indexLanca++;
                                            scriptaKojisePuniAsText.lanacUspesan = true;
                                            scriptaKojisePuniAsText.vecProverena = true;
                                            brojLopticaKojeSeKrecu.Add(scriptaKojisePuniAsText);
                                        }
                                    }
                                }
                                // In the column run the shared crossing cell is excluded by
                                // comparing each position with azuriranaLista at the crossing
                                // index. The crossing cell keeps whatever the row loop did to it.
                                // Here only vecProverena and that position are tested.
                                for (int i = 0; i < drugaLista.Count; i++)
                                {
                                    if (glavnaMatrica[(int)drugaLista[i].x, (int)drugaLista[i].y] != null && !glavnaMatrica[(int)drugaLista[i].x, (int)drugaLista[i].y].markedForDestroy)
                                    {
                                        GemScript scriptaKojisePuniAsText = glavnaMatrica[(int)drugaLista[i].x, (int)drugaLista[i].y];

                                        if (!scriptaKojisePuniAsText.vecProverena && drugaLista[i] != azuriranaLista[lopticeNaPresekuProvera - 1000])
                                        {
                                            scriptaKojisePuniAsText.krecemSe = true;
                                            scriptaKojisePuniAsText.redniBrojUlancu = indexLanca++;
                                            scriptaKojisePuniAsText.lanacUspesan = true;
                                            scriptaKojisePuniAsText.vecProverena = true;
                                            brojLopticaKojeSeKrecu.Add(scriptaKojisePuniAsText);
                                        }
                                    }
                                }
                                // Both lists leave listaSvihLanacaMoguca so the leftover phase
                                // does not handle them again. Remove matches by reference, so
                                // exactly these two list objects go, not other copies of the same
                                // run.
                                listaSvihLanacaMoguca.Remove(azuriranaLista);
                                listaSvihLanacaMoguca.Remove(drugaLista);
                                // Steps back so that, after the loop's increment, mainLoop points
                                // at the entry that slid into the removed slot. Example: with
                                // mainLoop 3 and k 1, removing entries 3 and 1 moves the old entry
                                // 4 to index 2, and 3 - 2 + 1 = 2. With k 5, the old entry 4 moves
                                // to index 3, and 3 - 1 + 1 = 3.
                                mainLoop -= (k < mainLoop) ? 2 : 1;
                                // A row run pairs with at most one column run, so the search over
                                // k stops here.
                                break;
                            }
                            else if (lopticeNaPresekuProvera != -42)
                            {
                                // Same handling as above, but the result is used directly as the
                                // index, and the crossing gem is tried with switchToBomb instead
                                // of switchToSpecial.
                                int indexLanca = 0;
                                for (int i = 0; i < azuriranaLista.Count; i++)
                                {
                                    if (glavnaMatrica[(int)azuriranaLista[i].x, (int)azuriranaLista[i].y] != null && !glavnaMatrica[(int)azuriranaLista[i].x, (int)azuriranaLista[i].y].markedForDestroy)
                                    {
                                        GemScript scriptaKojisePuniAsText = glavnaMatrica[(int)azuriranaLista[i].x, (int)azuriranaLista[i].y];
                                        #region SKALUPNI METAK
                                        // onemoguciSpecial passes a failed conversion on to the
                                        // following cells of the row run, the way krecemSeSpecial
                                        // does above.
                                        if (i == lopticeNaPresekuProvera || onemoguciSpecial)
                                        {
                                            // Here conversion requires only a non-special gem and
                                            // a level type other than ActivityStepByStep.
                                            if (!scriptaKojisePuniAsText.tipLoptice.IsSpecial() && tipNivoa != GameTypes.ActivityStepByStep)
                                            {
                                                Debug.Log((11) + "##" + onemoguciSpecial + "$$$" + i + "$$$" + mainLoop + "$$$" + k);
                                                scriptaKojisePuniAsText.switchToBomb();
                                                onemoguciSpecial = false;
                                            }
                                            else
                                            {
                                                // A special gem at this spot is marked to move.
                                                // onemoguciSpecial becomes true only if the gem is
                                                // also dontDestroyThisTurn, which sends the bomb
                                                // attempt to the next cell; otherwise it keeps its
                                                // value.
                                                Debug.Log((22) + "##" + onemoguciSpecial + "$$$" + i + "$$$" + mainLoop + "$$$" + k);
                                                if (scriptaKojisePuniAsText.dontDestroyThisTurn)
                                                {
                                                    onemoguciSpecial = true;
                                                }
                                                scriptaKojisePuniAsText.krecemSe = true;
                                                scriptaKojisePuniAsText.redniBrojUlancu = indexLanca++;
                                                scriptaKojisePuniAsText.lanacUspesan = true;
                                                scriptaKojisePuniAsText.vecProverena = true;
                                                brojLopticaKojeSeKrecu.Add(scriptaKojisePuniAsText);
                                            }

                                            // Points here use the same per-gem and dodaci split as
                                            // above. They are added each time a cell enters this
                                            // block, with no bodoviDodati guard.
                                            int dodaci = 0;
                                            foreach (Vector2 vec in azuriranaLista)
                                            {
                                                if (glavnaMatrica[(int)vec.x, (int)vec.y] != null && !glavnaMatrica[(int)vec.x, (int)vec.y].markedForDestroy)
                                                {
                                                    if (NoMultiple(glavnaMatrica[(int)vec.x, (int)vec.y].tipLoptice.GemType))
                                                    {
                                                        AddPoints(glavnaMatrica[(int)vec.x, (int)vec.y].polozajUmatrici, glavnaMatrica[(int)vec.x, (int)vec.y].pointValue, glavnaMatrica[(int)vec.x, (int)vec.y].tipLoptice.VratiBoju(), false, false, true);
                                                    }
                                                    else
                                                    {
                                                        dodaci += (int)glavnaMatrica[(int)vec.x, (int)vec.y].pointValue;
                                                    }
                                                }
                                            }

                                            foreach (Vector2 vec in drugaLista)
                                            {
                                                if (glavnaMatrica[(int)vec.x, (int)vec.y] != null && !glavnaMatrica[(int)vec.x, (int)vec.y].markedForDestroy)
                                                {
                                                    if (NoMultiple(glavnaMatrica[(int)vec.x, (int)vec.y].tipLoptice.GemType))
                                                    {
                                                        AddPoints(glavnaMatrica[(int)vec.x, (int)vec.y].polozajUmatrici, glavnaMatrica[(int)vec.x, (int)vec.y].pointValue, glavnaMatrica[(int)vec.x, (int)vec.y].tipLoptice.VratiBoju(), false, false, true);
                                                    }
                                                    else
                                                    {
                                                        dodaci += (int)glavnaMatrica[(int)vec.x, (int)vec.y].pointValue;
                                                    }
                                                }
                                            }

                                            AddPoints(scriptaKojisePuniAsText.polozajUmatrici, dodaci, scriptaKojisePuniAsText.tipLoptice.VratiBoju(), true, true, false);
                                        }
                                        #endregion
                                        else if (!scriptaKojisePuniAsText.vecProverena && !scriptaKojisePuniAsText.dontDestroyThisTurn)
                                        {
                                            scriptaKojisePuniAsText.krecemSe = true;
                                            scriptaKojisePuniAsText.redniBrojUlancu = indexLanca++;
                                            scriptaKojisePuniAsText.lanacUspesan = true;
                                            scriptaKojisePuniAsText.vecProverena = true;
                                            brojLopticaKojeSeKrecu.Add(scriptaKojisePuniAsText);
                                        }
                                    }
                                }
                                for (int i = 0; i < drugaLista.Count; i++)
                                {
                                    if (glavnaMatrica[(int)drugaLista[i].x, (int)drugaLista[i].y] != null && !glavnaMatrica[(int)drugaLista[i].x, (int)drugaLista[i].y].markedForDestroy)
                                    {
                                        GemScript scriptaKojisePuniAsText = glavnaMatrica[(int)drugaLista[i].x, (int)drugaLista[i].y];

                                        // Besides the crossing cell and gems already vecProverena,
                                        // this column loop also leaves gems flagged
                                        // dontDestroyThisTurn.
                                        if (!scriptaKojisePuniAsText.vecProverena && drugaLista[i] != azuriranaLista[lopticeNaPresekuProvera] && !scriptaKojisePuniAsText.dontDestroyThisTurn)
                                        {
                                            scriptaKojisePuniAsText.krecemSe = true;
                                            scriptaKojisePuniAsText.redniBrojUlancu = indexLanca++;
                                            scriptaKojisePuniAsText.lanacUspesan = true;
                                            scriptaKojisePuniAsText.vecProverena = true;
                                            brojLopticaKojeSeKrecu.Add(scriptaKojisePuniAsText);
                                        }
                                    }
                                }
                                listaSvihLanacaMoguca.Remove(azuriranaLista);
                                listaSvihLanacaMoguca.Remove(drugaLista);
                                // Same step-back as in the first branch, so the entry that moved
                                // into the removed slot is examined next.
                                mainLoop -= (k < mainLoop) ? 2 : 1;
                                break;
                            }
                        }
                    }
                }
            }

            // indexLanca2 is declared once for the whole leftover phase, so numbering carries on
            // from one leftover run into the next instead of restarting.
            int indexLanca2 = 0;
            for (int i1 = 0; i1 < listaSvihLanacaMoguca.Count; i1++)
            {
                bool minorSet = false;
                // A run with any gem already vecProverena is skipped whole. This drops the extra
                // copies of runs handled earlier, whose gems were flagged when the first copy was
                // processed. It also drops runs that share a flagged gem with an earlier match.
                for (int i = 0; i < listaSvihLanacaMoguca[i1].Count; i++)
                {
                    // Both variables hold the same position, so the lookup is the cell at that
                    // list entry.
                    Vector2 zaVideti = listaSvihLanacaMoguca[i1][i]; Vector2 zaVidetiJos = listaSvihLanacaMoguca[i1][i];
                    if (glavnaMatrica[(int)zaVideti.x, (int)zaVidetiJos.y].vecProverena)
                    {
                        minorSet = true;
                        break;
                    }
                }
                if (!minorSet)
                {
                    for (int i = 0; i < listaSvihLanacaMoguca[i1].Count; i++)
                    {
                        Vector2 zaVideti = listaSvihLanacaMoguca[i1][i]; Vector2 zaVidetiJos = listaSvihLanacaMoguca[i1][i];
                        GemScript scriptaKojisePuniAsText = glavnaMatrica[(int)zaVideti.x, (int)zaVidetiJos.y];

                        // Points for a leftover run are added once, at list index Count / 2: index
                        // 1 for three gems and 2 for four or five. The index follows list order
                        // (start, + side, - side), not necessarily the middle of the run on the
                        // board.
                        if (listaSvihLanacaMoguca[i1].Count / 2 == i)
                        {
                            int dodaci = 0;
                            foreach (Vector2 vec in listaSvihLanacaMoguca[i1])
                            {
                                if (glavnaMatrica[(int)vec.x, (int)vec.y] != null && !glavnaMatrica[(int)vec.x, (int)vec.y].markedForDestroy)
                                {
                                    if (NoMultiple(glavnaMatrica[(int)vec.x, (int)vec.y].tipLoptice.GemType))
                                    {
                                        AddPoints(glavnaMatrica[(int)vec.x, (int)vec.y].polozajUmatrici, glavnaMatrica[(int)vec.x, (int)vec.y].pointValue, glavnaMatrica[(int)vec.x, (int)vec.y].tipLoptice.VratiBoju(), false, false, true);
                                    }
                                    else
                                    {
                                        dodaci += (int)glavnaMatrica[(int)vec.x, (int)vec.y].pointValue;
                                    }
                                }
                            }

                            AddPoints(scriptaKojisePuniAsText.polozajUmatrici, dodaci, scriptaKojisePuniAsText.tipLoptice.VratiBoju(), true, true, false);
                        }
                        // In runs of five or more, the gem at list index 2 becomes special under
                        // the same level type and JieSuaning conditions as above. It is not marked
                        // to move.
                        if (listaSvihLanacaMoguca[i1].Count >= 5 && i == 2 && tipNivoa != GameTypes.ActivityStepByStep && !JieSuaning)
                        {
                            scriptaKojisePuniAsText.switchToSpecial();
                        }
                        else if ((listaSvihLanacaMoguca[i1].Count == 4 && i == 2) || (onemoguciSpecial && i > 0))
                        {
                            // In runs of exactly four, the gem at index 2 is converted. If
                            // onemoguciSpecial holds a failed attempt, the next cell with i > 0 is
                            // tried instead, and i > 0 keeps i - 1 valid below. onemoguciSpecial
                            // is not reset per run here, so a value left by an earlier run or by
                            // the pairing phase also applies to this run.
                            if (!scriptaKojisePuniAsText.tipLoptice.IsSpecial() && !scriptaKojisePuniAsText.tipLoptice.IsSpecialMinor() && tipNivoa != GameTypes.ActivityStepByStep)
                            {
                                onemoguciSpecial = false;
                                Vector2 prvavektor = listaSvihLanacaMoguca[i1][i];
                                Vector2 drugivektor = listaSvihLanacaMoguca[i1][i - 1];
                                // All entries of a run share one row or column. Equal x for this
                                // cell and the previous entry means a column run, which calls
                                // switchToSpecialHorizontal; a row run calls
                                // switchToSpecialVertical.
                                if (prvavektor.x == drugivektor.x)
                                {
                                    scriptaKojisePuniAsText.switchToSpecialHorizontal();
                                }
                                else
                                {
                                    scriptaKojisePuniAsText.switchToSpecialVertical();
                                }
                            }
                            else
                            {
                                // A gem that cannot be converted is marked to move, and
                                // onemoguciSpecial hands the conversion to the following cell.
                                onemoguciSpecial = true;
                                scriptaKojisePuniAsText.krecemSe = true;
                                scriptaKojisePuniAsText.redniBrojUlancu = indexLanca2++;
                                scriptaKojisePuniAsText.lanacUspesan = true;
                                scriptaKojisePuniAsText.vecProverena = true;
                                brojLopticaKojeSeKrecu.Add(scriptaKojisePuniAsText);
                            }
                        }
                        else if (!scriptaKojisePuniAsText.vecProverena && !scriptaKojisePuniAsText.dontDestroyThisTurn)
                        {
                            scriptaKojisePuniAsText.krecemSe = true;
                            scriptaKojisePuniAsText.redniBrojUlancu = indexLanca2++;
                            scriptaKojisePuniAsText.lanacUspesan = true;
                            scriptaKojisePuniAsText.vecProverena = true;
                            brojLopticaKojeSeKrecu.Add(scriptaKojisePuniAsText);
                        }
                    }
                }
            }
            // proveriRupe is set only when boolChecked was true. With no run, the method ends
            // having changed only moveEnd and proveriLance.
            proveriRupe = true;
        }
    }
    #endregion
}
