/*
 * Coroutines on the shared grid glavnaMatrica and the static list brojLopticaKojeSeKrecu. They
 * reshuffle the board, run scripted tutorial steps, clear one random colour again after a
 * destruction, and wait for the board to settle before the lose sequence. Most of them poll
 * brojLopticaKojeSeKrecu until it is empty, or until it reaches a given size, before going on.
 * Several also toggle the static potezDozvoljen flag while they run. The ItemTools struct ties one
 * UI slot to a prop type, reading and spending temporary and owned counts through the Player
 * singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class InGameManager : MonoBehaviour {
    /// <summary>
    /// Pieces of the listed types are pulled out and their cells nulled. After 1.1 s the same cells
    /// are refilled by drawing from those pieces without replacement, so both the set of occupied
    /// cells and the pieces on the board stay the same. The method then waits for the board to
    /// settle, runs one chain search, waits again and checks for available moves.
    /// </summary>
    private IEnumerator ShuffleBoard() {
        if (restarting || shuffling) {
            yield break;
        }
        if (InGameManager.endOfGame) {
            yield break;
        }
        // Records whether PronadjiLance has already run in the settle loop below. The first time
        // the moving list is empty it triggers the search, and the second time it ends the loop.
        bool lance = false;
        // Set before the first yield, so a second start of this coroutine during the waits returns
        // at the check above.
        shuffling = true;
        if (SoundManager.soundOn) {
            GameObject.Find("soundShuffle").audio.Play();
        }
        InGameManager.potezDozvoljen = false;
        // (-1,-1) is the sentinel for no piece playing its tip animation. The animation is stopped
        // before the pieces are moved out of their cells.
        if (animirana1 != Vector2.one * -1f) {
            glavnaMatrica[(int)animirana1.x, (int)animirana1.y].StopAnimTip();
            animirana1 = Vector2.one * -1f;
        }
        if (animirana2 != Vector2.one * -1f) {
            glavnaMatrica[(int)animirana2.x, (int)animirana2.y].StopAnimTip();
            animirana2 = Vector2.one * -1f;
        }
        InGameManager.potezDozvoljen = false;
        yield return new WaitForSeconds(0.3f);
        // endOfGame is checked again after each wait, and potezDozvoljen is restored before
        // leaving.
        if (InGameManager.endOfGame) {
            InGameManager.potezDozvoljen = true;
            yield break;
        }
        // Positions and pieces are added in step, column by column (i outer, j inner). Index k of
        // both lists therefore refers to the same original cell until the random draw below.
        listaZaShuffle = new List<GemScript>();
        pozicijeZaShuffle = new List<Vector2>();
        for (int i = 0; i < brojKolona; i++) {
            for (int j = 0; j < brojVrsta; j++) {
                if (glavnaMatrica[i, j] != null && !glavnaMatrica[i, j].markedForDestroy) {
                    GemTypeEnum gemType = glavnaMatrica[i, j].tipLoptice.GemType;
                    // Null cells and cells marked for destroy are skipped. Any type not in this
                    // list keeps its cell and is never moved.
                    if (gemType == GemTypeEnum.Normal || gemType == GemTypeEnum.SpecialSuper || gemType == GemTypeEnum.Bomb || gemType == GemTypeEnum.SpecialHorizontal || gemType == GemTypeEnum.SpecialVertical || gemType == GemTypeEnum.SpecialCross || gemType == GemTypeEnum.Chameleon) {
                        pozicijeZaShuffle.Add(new Vector2((float)i, (float)j));
                        listaZaShuffle.Add(glavnaMatrica[i, j]);
                        glavnaMatrica[i, j].MoveOut();
                        glavnaMatrica[i, j] = null;
                    }
                }
            }
        }
        yield return new WaitForSeconds(1.1f);
        if (InGameManager.endOfGame) {
            InGameManager.potezDozvoljen = true;
            yield break;
        }
        // Random.Range with ints excludes its maximum, so the index lies in [0, Count). The list
        // has exactly one entry per position, so it is never empty at a draw. With 3 positions the
        // draws come from 3, then 2, then 1 entries, and the last draw is always index 0.
        foreach (Vector2 pozition in pozicijeZaShuffle) {
            int randomGem = Random.Range(0, listaZaShuffle.Count);
            glavnaMatrica[(int)pozition.x, (int)pozition.y] = listaZaShuffle[randomGem];
            // Both the current and target cell are set to the new cell, so the piece's own state
            // agrees with the grid before MoveBack starts.
            glavnaMatrica[(int)pozition.x, (int)pozition.y].polozajUmatrici = pozition;
            glavnaMatrica[(int)pozition.x, (int)pozition.y].targetPolozajUmatrici = pozition;
            listaZaShuffle.RemoveAt(randomGem);
            if (glavnaMatrica[(int)pozition.x, (int)pozition.y] != null && !glavnaMatrica[(int)pozition.x, (int)pozition.y].markedForDestroy) {
                glavnaMatrica[(int)pozition.x, (int)pozition.y].MoveBack();
            }
        }
        // Polled every second frame. When the list first empties, PronadjiLance runs and may add
        // moving pieces. The loop exits only when the list is empty again after that.
        while (true) {
            if (InGameManager.brojLopticaKojeSeKrecu.Count == 0) {
                if (lance) {
                    break;
                }
                PronadjiLance();
                lance = true;
            }
            yield return null;
            yield return null;
        }
        shuffling = false;
        sprite_ditu.color = new Color(1f, 1f, 1f, 1f);
        // proveriLance is only set when moves exist and CurProperState is -1. potezDozvoljen is
        // restored below whatever the result.
        if (checkForAvaiableMoves()) {
            if (CurProperState == -1) {
                proveriLance = true;
            }
            idle = 0f;
        }
        InGameManager.potezDozvoljen = true;
    }

    /// <summary>
    /// Scripted tutorial. It fades tutorialMaterijal in, waits until at least 3 pieces are moving,
    /// fades out and waits for the board to settle. For world 1 levels 1–4 it then moves the
    /// tutorial holders and shows a second hint. It ends after a mouse press. When
    /// tutorijalNededOverride is 1 it stops after the first step.
    /// </summary>
    private IEnumerator TutorijalMethod() {
        yield return new WaitForSeconds(1.3f);
        GameObject.Find("Tutorial tekst").animation.Play("Tutorijal");
        if (tutorijalNededOverride != 1) {
            GameObject.Find("Interfejs dodaci_1").animation.Play("Tutorial mali dolazi");
        }
        // Level 4 queues the vertical hint even when tutorijalNededOverride is 1. Other levels
        // queue the horizontal one only when it is not 1. CompleteOthers starts the queued clip
        // after the currently playing one finishes.
        if (InGameManager.LoadLevel == 4) {
            GameObject.Find("Interfejs dodaci_1").animation.PlayQueued("Tutorial mali vertikala", QueueMode.CompleteOthers);
        } else if (tutorijalNededOverride != 1) {
            GameObject.Find("Interfejs dodaci_1").animation.PlayQueued("Tutorial mali horizontala", QueueMode.CompleteOthers);
        }
        InGameManager.potezDozvoljen = true;
        // Alpha rises by 0.01 per frame and the colour is rebuilt as black each time, so fading
        // from 0 to 0.7 takes about 70 frames.
        while (tutorialMaterijal.color.a < 0.7f) {
            tutorialMaterijal.color = new Color(0f, 0f, 0f, tutorialMaterijal.color.a + 0.01f);
            yield return new WaitForEndOfFrame();
        }
        // Waits until the moving list holds at least 3 pieces, checking every second frame.
        while (InGameManager.brojLopticaKojeSeKrecu.Count < 3) {
            yield return null;
            yield return null;
        }
        InGameManager.potezDozvoljen = false;
        if (tutorijalNededOverride == 1) {
            GameObject.Find("Tutorial tekst").animation.Play("Tutorijal odlazi");
            yield break;
        }
        InGameManager.potezDozvoljen = false;
        if (tutorijalNededOverride != 1) {
            GameObject.Find("Tamni lejer1").collider.enabled = true;
            GameObject.Find("Tamni lejer2").collider.enabled = true;
            GameObject.Find("Tamni lejer3").collider.enabled = true;
            GameObject.Find("Tamni lejer4").collider.enabled = true;
            GameObject.Find("Tamni lejer5").collider.enabled = true;
            GameObject.Find("Tamni lejer6").collider.enabled = true;
            GameObject.Find("Tamni lejer7").collider.enabled = true;
        }
        InGameManager.potezDozvoljen = false;
        // Alpha falls by 0.02 per frame, about 35 frames from 0.7. The loop ends at the first
        // value at or below 0.
        while (tutorialMaterijal.color.a > 0f) {
            tutorialMaterijal.color = new Color(0f, 0f, 0f, tutorialMaterijal.color.a - 0.02f);
            yield return new WaitForEndOfFrame();
        }
        InGameManager.potezDozvoljen = false;
        if (tutorijalNededOverride != 1) {
            GameObject.Find("Interfejs dodaci_1").animation.Play("Tutorial mali odlazi");
        }
        // Waits until no piece is moving, then pauses 0.5 s before placing the next hint.
        while (InGameManager.brojLopticaKojeSeKrecu.Count != 0) {
            yield return null;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        // Each world 1 branch for levels 1–4 turns off the colliders of layers 6 and 3, leaving
        // the other five that were enabled above still on. It sets the hint text and moves both
        // holders to fixed local positions. Levels 2–4 also turn on renderers of chosen layers.
        if (InGameManager.LoadLevel == 1 && InGameManager.LoadWorld == 1) {
            GameObject.Find("Tamni lejer6").collider.enabled = false;
            GameObject.Find("Tamni lejer3").collider.enabled = false;
            Extensions.TextMesh(GameObject.Find("tutText")).text = LanguageManager.swipeUDText;
            // The third argument of AdjustFontSize is false only when chosenLanguage is "_jp".
            TextMeshExtensions.AdjustFontSize(Extensions.TextMesh(GameObject.Find("tutText")), true, !(LanguageManager.chosenLanguage == "_jp"));
            GameObject.Find("Tutorial zatamljenje holder").transform.localPosition = new Vector3(-5.107f, -4.432f, -22.01f);
            GameObject.Find("Tutorial zatamljenje holder").transform.rotation = Quaternion.identity;
            GameObject.Find("Tutorial mali holder").transform.localPosition = new Vector3(-16.24966f, -6.664328f, -21.98979f);
            GameObject.Find("Interfejs dodaci_1").animation.Play("Tutorial mali dolazi");
            GameObject.Find("Interfejs dodaci_1").animation.PlayQueued("Tutorial mali vertikala", QueueMode.CompleteOthers);
        }
        if (InGameManager.LoadLevel == 2 && InGameManager.LoadWorld == 1) {
            GameObject.Find("Tamni lejer6").collider.enabled = false;
            GameObject.Find("Tamni lejer3").collider.enabled = false;
            GameObject.Find("Tamni lejer1").renderer.enabled = true;
            Extensions.TextMesh(GameObject.Find("tutText")).text = LanguageManager.matchSameCText;
            TextMeshExtensions.AdjustFontSize(Extensions.TextMesh(GameObject.Find("tutText")), true, !(LanguageManager.chosenLanguage == "_jp"));
            GameObject.Find("Tutorial zatamljenje holder").transform.localPosition = new Vector3(-7.1045f, -7.447134f, -22.01f);
            GameObject.Find("Tutorial zatamljenje holder").transform.rotation = Quaternion.identity;
            GameObject.Find("Tutorial mali holder").transform.localPosition = new Vector3(-17.714966f, -10.19328f, -21.98979f);
            GameObject.Find("Interfejs dodaci_1").animation.Play("Tutorial mali dolazi");
            GameObject.Find("Interfejs dodaci_1").animation.PlayQueued("Tutorial mali vertikala", QueueMode.CompleteOthers);
        }
        if (InGameManager.LoadLevel == 3 && InGameManager.LoadWorld == 1) {
            GameObject.Find("Tamni lejer6").collider.enabled = false;
            GameObject.Find("Tamni lejer3").collider.enabled = false;
            GameObject.Find("Tamni lejer7").renderer.enabled = true;
            GameObject.Find("Tamni lejer1").renderer.enabled = true;
            Extensions.TextMesh(GameObject.Find("tutText")).text = LanguageManager.matchSameCText;
            TextMeshExtensions.AdjustFontSize(Extensions.TextMesh(GameObject.Find("tutText")), true, !(LanguageManager.chosenLanguage == "_jp"));
            GameObject.Find("Tutorial zatamljenje holder").transform.localPosition = new Vector3(-7.1045f, -7.447134f, -22.01f);
            GameObject.Find("Tutorial zatamljenje holder").transform.rotation = Quaternion.identity;
            GameObject.Find("Tutorial mali holder").transform.localPosition = new Vector3(-17.714966f, -10.19328f, -21.98979f);
            GameObject.Find("Interfejs dodaci_1").animation.Play("Tutorial mali dolazi");
            GameObject.Find("Interfejs dodaci_1").animation.PlayQueued("Tutorial mali vertikala", QueueMode.CompleteOthers);
        }
        if (InGameManager.LoadLevel == 4 && InGameManager.LoadWorld == 1) {
            GameObject.Find("Tamni lejer6").collider.enabled = false;
            GameObject.Find("Tamni lejer3").collider.enabled = false;
            GameObject.Find("Tamni lejer5").renderer.enabled = true;
            GameObject.Find("Tamni lejer1").renderer.enabled = true;
            GameObject.Find("Tamni lejer2").renderer.enabled = true;
            GameObject.Find("Tamni lejer4").renderer.enabled = true;
            Extensions.TextMesh(GameObject.Find("tutText")).text = LanguageManager.matchSpecialText;
            TextMeshExtensions.AdjustFontSize(Extensions.TextMesh(GameObject.Find("tutText")), true, !(LanguageManager.chosenLanguage == "_jp"));
            GameObject.Find("Tutorial zatamljenje holder").transform.localPosition = new Vector3(-7.1045f, -1.447134f, -22.01f);
            GameObject.Find("Tutorial zatamljenje holder").transform.rotation = Quaternion.identity;
            GameObject.Find("Tutorial mali holder").transform.localPosition = new Vector3(-17.14966f, -4.19328f, -21.98979f);
            GameObject.Find("Interfejs dodaci_1").animation.Play("Tutorial mali dolazi");
            GameObject.Find("Interfejs dodaci_1").animation.PlayQueued("Tutorial mali vertikala", QueueMode.CompleteOthers);
        }
        // Runs for any world whenever the level is not 5 or 6 and tutorijalNededOverride is not 1.
        // potezDozvoljen is cleared every frame of the fade-in, then set so play can go on until 3
        // pieces move.
        if (InGameManager.LoadLevel != 5 && InGameManager.LoadLevel != 6 && tutorijalNededOverride != 1) {
            while (tutorialMaterijal.color.a < 0.7f) {
                tutorialMaterijal.color = new Color(0f, 0f, 0f, tutorialMaterijal.color.a + 0.01f);
                yield return new WaitForEndOfFrame();
                InGameManager.potezDozvoljen = false;
            }
            InGameManager.potezDozvoljen = true;
            while (InGameManager.brojLopticaKojeSeKrecu.Count < 3) {
                yield return null;
                yield return null;
            }
            while (tutorialMaterijal.color.a > 0f) {
                tutorialMaterijal.color = new Color(0f, 0f, 0f, tutorialMaterijal.color.a - 0.02f);
                yield return new WaitForEndOfFrame();
            }
            GameObject.Find("Interfejs dodaci_1").animation.Play("Tutorial mali odlazi");
        }
        InGameManager.potezDozvoljen = true;
        if (tutorijalNededOverride != 1) {
            GameObject.Find("Tutorial zatamljenje holder").SetActive(false);
        }
        // GJKeepText is the default; world 1 levels 5 and 6 replace it before the font size is
        // adjusted once.
        Extensions.TextMesh(GameObject.Find("tutText")).text = LanguageManager.GJKeepText;
        if (InGameManager.LoadLevel == 5 && InGameManager.LoadWorld == 1) {
            Extensions.TextMesh(GameObject.Find("tutText")).text = LanguageManager.GJComText;
        }
        if (InGameManager.LoadLevel == 6 && InGameManager.LoadWorld == 1) {
            Extensions.TextMesh(GameObject.Find("tutText")).text = LanguageManager.GJJellyText;
        }
        TextMeshExtensions.AdjustFontSize(Extensions.TextMesh(GameObject.Find("tutText")), true, !(LanguageManager.chosenLanguage == "_jp"));
        // GetMouseButtonDown is true only on the frame of the press, and it is checked every
        // second frame.
        while (!Input.GetMouseButtonDown(0)) {
            yield return null;
            yield return null;
        }
        yield return new WaitForSeconds(1.5f);
        GameObject.Find("Tutorial tekst").animation.Play("Tutorijal odlazi");
        tutorijalActive = false;
    }

    /// <summary>
    /// Shorter tutorial: fade in, wait for a mouse-button release, play the exit clip, fade out,
    /// hide the holder and clear tutorijalActive. GetMouseButtonUp is true only on the release
    /// frame, so the check runs every frame here.
    /// </summary>
    private IEnumerator TutorijalMethod2() {
        Debug.Log(11212121);
        yield return new WaitForSeconds(1.3f);
        Debug.Log(11212121);
        GameObject.Find("Tutorial tekst").animation.Play("Tutorijal2");
        Debug.Log(11212121);
        while (tutorialMaterijal.color.a < 0.7f) {
            tutorialMaterijal.color = new Color(0f, 0f, 0f, tutorialMaterijal.color.a + 0.01f);
            yield return new WaitForEndOfFrame();
        }
        while (!Input.GetMouseButtonUp(0)) {
            yield return null;
        }
        GameObject.Find("Tutorial tekst").animation.Play("Tutorijal odlazi 2");
        while (tutorialMaterijal.color.a > 0f) {
            tutorialMaterijal.color = new Color(0f, 0f, 0f, tutorialMaterijal.color.a - 0.02f);
            yield return new WaitForEndOfFrame();
        }
        GameObject.Find("Tutorial zatamljenje holder").SetActive(false);
        tutorijalActive = false;
        Debug.Log(11212121);
    }

    /// <summary>
    /// Runs once the board has settled. It picks a colour other than destroyedBoja and marks every
    /// free piece of that colour as a successful chain member. It then clears destroyAgain and sets
    /// proveriRupe.
    /// </summary>
    private IEnumerator UnistiPonovo() {
        while (InGameManager.brojLopticaKojeSeKrecu.Count != 0) {
            yield return null;
        }
        int counter = 0;
        GemColorEnum novaBoja;
        // Redraws until the colour differs from destroyedBoja.
        do {
            novaBoja = Gem.RandomEnum<GemColorEnum>(0, brojRazlBoja);
        } while (novaBoja == InGameManager.destroyedBoja);
        if (SoundManager.soundOn) {
            soundBombAndSuper.PlayOneShot(soundBombAndSuper.clip);
        }
        // Rows are the outer loop here (j outer, i inner), so redniBrojUlancu numbers pieces row
        // by row from 0.
        for (int j = 0; j < brojVrsta; j++) {
            for (int i = 0; i < brojKolona; i++) {
                // Pieces already marked vecProverena are skipped, so no piece is added to the
                // moving list twice.
                if (glavnaMatrica[i, j] != null && !glavnaMatrica[i, j].markedForDestroy && glavnaMatrica[i, j].tipLoptice.GemColor == novaBoja && !glavnaMatrica[i, j].vecProverena) {
                    GemScript temp = glavnaMatrica[i, j];
                    temp.krecemSe = true;
                    temp.lanacUspesan = true;
                    temp.vecProverena = true;
                    temp.redniBrojUlancu = counter++;
                    InGameManager.brojLopticaKojeSeKrecu.Add(temp);
                }
            }
        }
        InGameManager.destroyAgain = false;
        proveriRupe = true;
    }

    /// <summary>
    /// Polls every 0.1 s plus one frame until no piece moves and proveriRupe is false. It then
    /// stops "gameCountDown", hides Odbrojavanje and starts LoseClearSuper.
    /// </summary>
    private IEnumerator WaitForEndBringDown() {
        yield return new WaitForSeconds(0.1f);
        while (InGameManager.brojLopticaKojeSeKrecu.Count != 0 || proveriRupe) {
            yield return new WaitForSeconds(0.1f);
            yield return null;
        }
        // StopCoroutine with a string stops only coroutines that were started through the string
        // overload of StartCoroutine.
        StopCoroutine("gameCountDown");
        Odbrojavanje.renderer.enabled = false;
        StartCoroutine(LoseClearSuper());
    }

    /// <summary>
    /// Being a struct, ItemTools is copied by assignment. Init, SetProp and the other calls must
    /// act on the stored element, not on a local copy, or the changes are lost.
    /// </summary>
    public struct ItemTools
    {
        public GameObject m_UITool;

        public GameObject m_Group;

        private UISprite m_Icon;

        private PropToolsEnum m_Prop;

        private UILabel m_TextNum;

        /// <summary>
        /// Shown by UpdateNum when the displayed count is "0".
        /// </summary>
        private GameObject objbuy;

        /// <summary>
        /// Gives UseItem access to the per-prop UseItemCount caps and to dlgShop.
        /// </summary>
        private InGameManager m_root;

        public GameObject Onlock;

        public UILabel m_locktext;
       
        /// <summary>
        /// A null obj returns at once, leaving every field at its default. Otherwise the children
        /// are located by fixed names, the Lock object is hidden and the prop is reset to None.
        /// </summary>
        public void Init(GameObject obj, InGameManager root)
        {
            if (obj == null)
            {
                return;
            }
            m_UITool = obj;
            m_Group = m_UITool.transform.Find("ItemGroup").gameObject;
            m_Icon = m_Group.transform.Find("icon").GetComponent<UISprite>();
            m_TextNum = m_UITool.transform.Find("text").GetComponent<UILabel>();
            objbuy = m_Group.transform.Find("Sprite_buy").gameObject;
            Onlock = m_UITool.transform.Find("Lock").gameObject;
            m_locktext = Onlock.transform.Find("Locktext").GetComponent<UILabel>();
            Onlock.SetActive(false);
            m_root = root;
            m_Prop = PropToolsEnum.None;
        }

        /// <summary>
        /// Needs a prior Init with a non-null object, because m_Icon is written here.
        /// </summary>
        public void SetProp(PropToolsEnum prop)
        {
            m_Prop = prop;
            m_Icon.spriteName = elSingleton<Player>.Instance.GetItemIcon((int)prop);
            UpdateNum();
        }

        public PropToolsEnum GetPropType()
        {
            return m_Prop;
        }

        /// <summary>
        /// Shows the temporary count if it is positive, otherwise the owned count; the two are not
        /// added. For example, temp 2 and owned 5 display "2". Unity's bool conversion also treats
        /// destroyed objects as missing, so such slots return early.
        /// </summary>
        public void UpdateNum()
        {
            if (!m_UITool || !m_TextNum)
            {
                return;
            }
            if (elSingleton<Player>.Instance.GetTempItemCount((int)m_Prop) > 0)
            {
                m_TextNum.text = string.Format("{0}", elSingleton<Player>.Instance.GetTempItemCount((int)m_Prop));
            }
            else if (elSingleton<Player>.Instance.GetItemCount((int)m_Prop) > 0)
            {
                m_TextNum.text = string.Format("{0}", elSingleton<Player>.Instance.GetItemCount((int)m_Prop));
            }
            else
            {
                m_TextNum.text = "0";
            }
            if (m_TextNum.text.ToString() == "0")
            {
                objbuy.SetActive(true);
            }
            else
            {
                objbuy.SetActive(false);
            }
        }

        /// <summary>
        /// temp selects the temporary pool; otherwise the owned pool is increased with count cast
        /// to uint. The label is refreshed afterwards.
        /// </summary>
        public void AddItem(bool temp, int count)
        {
            if (temp)
            {
                elSingleton<Player>.Instance.AddTempItemCount((int)m_Prop, count);
            }
            else
            {
                elSingleton<Player>.Instance.AddItemCount((int)m_Prop, (uint)count, true);
            }
            UpdateNum();
        }

        /// <summary>
        /// Uses the same order as UpdateNum and returns true if either count is positive.
        /// </summary>
        public bool CanUseItem()
        {
            if (elSingleton<Player>.Instance.GetTempItemCount((int)m_Prop) > 0)
            {
                return true;
            }
            if (elSingleton<Player>.Instance.GetItemCount((int)m_Prop) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A prop index inside UseItemCount with a cap of 0 or less is refused. Otherwise a
        /// temporary item is spent first, then an owned one. Each success lowers the cap by one and
        /// refreshes the label. If neither pool has one, the shop dialog opens and false is
        /// returned.
        /// </summary>
        public bool UseItem()
        {
            if ((int)m_Prop < m_root.UseItemCount.Length && m_root.UseItemCount[(int)m_Prop] <= 0)
            {
                return false;
            }
            if (elSingleton<Player>.Instance.UseTempItem((int)m_Prop))
            {
                m_root.UseItemCount[(int)m_Prop]--;
                UpdateNum();
                return true;
            }
            if (elSingleton<Player>.Instance.UseItem((int)m_Prop))
            {
                m_root.UseItemCount[(int)m_Prop]--;
                UpdateNum();
                return true;
            }
            m_root.dlgShop.Show(true);
            return false;
        }
    }
    [System.Serializable]
    public partial struct CandyForCollecting
    {
        private int m_number;

        private int m_totalNumber;

        private GemColorEnum m_Color;

        private CollectTypeEnum m_Type;

        public GameObject Collect;

        private UISprite[] m_Icon;

        private UISprite m_Container;

        private UISprite m_Content;

        private UILabel m_Text;

        private InGameManager m_root;

        private bool m_IsFinish;

        private bool m_IsActive;
    }
}
