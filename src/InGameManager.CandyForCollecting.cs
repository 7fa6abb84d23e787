/*
 * Holds one collection goal shown in the game UI: its object, two icon sprites, a count label, and
 * container and content sprites that reflect progress. Init binds the UI children, then
 * SetCollectType, SetColor and SetNum fill the display. SetNum with isFirst records the starting
 * total that later progress ratios divide by. Each change of count or color redraws the progress
 * sprites through SetCollectEffect, which reads sprite-name tables on the owning InGameManager.
 * Because it is a struct, its methods change only the copy they are called on.
 */
using UnityEngine;

public partial class InGameManager : MonoBehaviour
{
    public partial struct CandyForCollecting
    {
        /// <summary>
        /// A null object leaves the struct unchanged. Children named Item0, Item1 and Label must
        /// exist; both icons start blank and the color starts as Black.
        /// </summary>
        public void Init(GameObject obj, InGameManager root)
        {
            if (obj == null)
            {
                return;
            }

            this.Collect = obj;
            this.m_root = root;
            this.m_Color = GemColorEnum.Black;
            this.m_Icon = new UISprite[2];
            this.m_Icon[0] = Collect.transform.FindChild("Item0").GetComponent<UISprite>();
            this.m_Icon[1] = Collect.transform.FindChild("Item1").GetComponent<UISprite>();
            this.m_Text = Collect.transform.FindChild("Label").GetComponent<UILabel>();
            this.m_Icon[0].spriteName = string.Empty;
            this.m_Icon[1].spriteName = string.Empty;
            this.m_IsFinish = false;
            this.m_IsActive = false;
        }

        public GameObject GetCollect()
        {
            return this.Collect;
        }

        public GemColorEnum GetColor()
        {
            return this.m_Color;
        }

        public CollectTypeEnum GetCollectType()
        {
            return this.m_Type;
        }

        public int GetNum()
        {
            return this.m_number;
        }

        /// <summary>
        /// Deactivating also clears the finish flag, so a reused slot starts unfinished.
        /// </summary>
        public void SetActive(bool active)
        {
            if (!active)
            {
                this.SetFinish(false);
            }

            this.m_IsActive = active;
            this.Collect.SetActive(active);
        }

        public bool GetActive()
        {
            return this.m_IsActive;
        }

        public void SetX(float x)
        {
            // Only x changes; y and z keep their current local values.
            this.Collect.transform.localPosition = new Vector3(x, this.Collect.transform.localPosition.y, this.Collect.transform.localPosition.z);
        }

        public void SetFinish(bool finish)
        {
            this.m_IsFinish = finish;
        }

        public bool GetFinish()
        {
            return this.m_IsFinish;
        }

        /// <summary>
        /// Only the call with isFirst sets the total, and later calls update just the remaining
        /// count and label. For example, a first call with 10 and then a call with 4 gives a ratio
        /// of 0.4.
        /// </summary>
        public void SetNum(int inum, bool isFirst = false)
        {
            if (isFirst)
            {
                this.m_totalNumber = inum;
            }

            this.m_number = inum;
            this.m_Text.text = this.m_number.ToString();
            this.SetCollectEffect();
        }

        public void SetColor(GemColorEnum color)
        {
            this.m_Color = color;
            // The color enum's integer value indexes the root's SpritesColor table.
            this.m_Icon[0].spriteName = this.m_root.SpritesColor[(int)color];
            this.SetCollectEffect();
        }

        /// <summary>
        /// Special piece types show a fixed sprite on the second icon and hide the first. Jelly and
        /// every other type look up SpritesCandy by the type's integer value, and Jelly is also
        /// sized to 40 by 40.
        /// </summary>
        public void SetCollectType(CollectTypeEnum type)
        {
            this.m_Type = type;
            if (this.m_Type == CollectTypeEnum.SpecialHorizontal)
            {
                this.m_Icon[1].spriteName = "cellHeng";
                this.m_Icon[0].gameObject.SetActive(false);
            }
            else if (this.m_Type == CollectTypeEnum.SpecialVertical)
            {
                this.m_Icon[1].spriteName = "cellShu";
                this.m_Icon[0].gameObject.SetActive(false);
            }
            else if (this.m_Type == CollectTypeEnum.SpecialVerticalOrSpecialHorizontal)
            {
                this.m_Icon[1].spriteName = "cellHengShu";
                this.m_Icon[0].gameObject.SetActive(false);
            }
            else if (this.m_Type == CollectTypeEnum.Bomb)
            {
                this.m_Icon[1].spriteName = "cellBoom";
                this.m_Icon[0].gameObject.SetActive(false);
            }
            else if (this.m_Type == CollectTypeEnum.SpecialSuper)
            {
                this.m_Icon[1].spriteName = "SpecialSuper";
                this.m_Icon[0].gameObject.SetActive(false);
            }
            else if (this.m_Type == CollectTypeEnum.Jelly)
            {
                this.m_Icon[1].spriteName = this.m_root.SpritesCandy[(int)type];
                this.m_Icon[1].width = 40;
                this.m_Icon[1].height = 40;
            }
            else
            {
                this.m_Icon[1].spriteName = this.m_root.SpritesCandy[(int)type];
            }
        }

        /// <summary>
        /// Shows the container as filled while the count is above zero, and picks a content sprite
        /// from the ratio of the count to the starting total.
        /// </summary>
        public void SetCollectEffect()
        {
            if (this.m_Container)
            {
                if (this.m_number > 0)
                {
                    this.m_Container.spriteName = this.m_root.m_ContainerRes[0];
                }
                else
                {
                    this.m_Container.spriteName = this.m_root.m_ContainerRes[1];
                }
            }

            if (this.m_Content)
            {
                float num = (float)this.m_number / (float)this.m_totalNumber;
                // Stage 100 marks a ratio of 1 or more and clears the sprite. Lower ratios map to
                // stages 0 to 4, with 4 at zero or below; for example, 5 of 10 gives 0.5 and stage
                // 2.
                int num2 = 100;
                if (num <= 0f)
                {
                    num2 = 4;
                }
                else if ((double)num < 0.4)
                {
                    num2 = 3;
                }
                else if ((double)num < 0.6)
                {
                    num2 = 2;
                }
                else if ((double)num < 0.8)
                {
                    num2 = 1;
                }
                else if (num < 1f)
                {
                    num2 = 0;
                }

                if (num2 == 100)
                {
                    this.m_Content.spriteName = string.Empty;
                }
                else if (this.m_Type == CollectTypeEnum.Gem)
                {
                    // Gem goals use entries 0 to 29 of m_ContentRes, five stages per pair of
                    // colors, so Libra at stage 2 gives index 7. Colors not listed keep offset 0.
                    int num4 = 0;
                    switch (this.m_Color)
                    {
                        case GemColorEnum.Aries:
                        case GemColorEnum.scorpio:
                            num4 = 0 + num2;
                            break;
                        case GemColorEnum.Libra:
                        case GemColorEnum.virgo:
                            num4 = 5 + num2;
                            break;
                        case GemColorEnum.Leo:
                        case GemColorEnum.Taurus:
                            num4 = 10 + num2;
                            break;
                        case GemColorEnum.sagittarius:
                        case GemColorEnum.Cancer:
                            num4 = 15 + num2;
                            break;
                        case GemColorEnum.Gemini:
                        case GemColorEnum.Capricornus:
                            num4 = 20 + num2;
                            break;
                        case GemColorEnum.aquarius:
                        case GemColorEnum.Pisces:
                            num4 = 25 + num2;
                            break;
                    }

                    // The bounds check keeps the index inside the 35 entries used, and the sprite
                    // is reassigned only when it differs.
                    if (num4 >= 0 && num4 < 35 && this.m_Content.spriteName != this.m_root.m_ContentRes[num4])
                    {
                        this.m_Content.spriteName = this.m_root.m_ContentRes[num4];
                    }
                }
                else
                {
                    // Every non-gem type shares entries 30 to 34.
                    int num5 = 30 + num2;
                    if (num5 >= 0 && num5 < 35)
                    {
                        this.m_Content.spriteName = this.m_root.m_ContentRes[num5];
                    }
                }
            }
        }
    }
}
