/*
 * Shows short text notices for achievements and combos as a vertical stack of panels during
 * unpaused story play. Start builds a pool of maxNotifications * 3 panels. ShowNotice takes the
 * next free panel round-robin, and AddPanel appends it to slots and sets refreshSlotPositions. The
 * next Update then calls UpdateSlotLocations, which compacts slots, drops the oldest panels beyond
 * the visible rows, animates new panels in and moves each panel to its row. Every panel shown
 * starts PanelWait, which removes it after 3 s; RemovePanel lowers activeNotifications and
 * schedules another refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationManager : MonoBehaviour {

    #region Public Tools

    /// <summary>
    /// Number of visible rows; slots and the panel pool are each three times this size.
    /// </summary>
    private int maxNotifications = 3;
    public AudioClip achievementSound;
    public AudioClip comboSound;
    /// <summary>
    /// Row n sits at topSlotY - n * verticalSpacing; with the defaults, row 2 is at 88 - 31.4 =
    /// 56.6.
    /// </summary>
    private float verticalSpacing = 15.7f,
                  topSlotY = 88f;

    #endregion

    #region Working Variables

    private AudioSource achievementAudio;
    private AudioSource comboAudio;

    /// <summary>
    /// Alternates on each added panel, so every second panel has its background mirrored.
    /// </summary>
    private bool flip = false,
                 refreshSlotPositions = false;
    private GameObject[] audioSourceObjects = new GameObject[2];

    /// <summary>
    /// nControllers is the panel pool; slots holds panels by row, with index 0 as the top row.
    /// </summary>
    private NotificationPanel[] nControllers;
    public NotificationPanel[] slots;
    /// <summary>
    /// panelFocus is the round-robin cursor into the pool.
    /// </summary>
    private int panelFocus = 0,
                activeNotifications = 0;

    #endregion

    private void Awake()
    {
        // Big UI shows 2 rows, starting at 83, with spacing 15.7 * 1.3 = 20.41.
        if (RollDisplay.useBigUI)
        {
            maxNotifications = 2;
            topSlotY = 83f;
            verticalSpacing *= 1.3f;
        }
    }

    private void Start()
    {
        // Uses maxNotifications as set by Awake, giving 9 entries normally or 6 with big UI.
        slots = new NotificationPanel[maxNotifications * 3];
        nControllers = new NotificationPanel[maxNotifications * 3];
        for (int i = 0; i < nControllers.Length; i++)
        {
            GameObject g = Instantiate(Resources.Load("GUI/NotificationPanel")) as GameObject;
            g.transform.parent = transform;
            g.transform.position = new Vector3(g.transform.position.x - 4f, g.transform.position.y, g.transform.position.z);
            nControllers[i] = g.GetComponent<NotificationPanel>();
            nControllers[i].gameObject.SetActive(false);
        }

        // Each sound gets its own child AudioSource, so changing the combo pitch does not affect
        // the achievement sound.
        for (int i = 0; i < audioSourceObjects.Length; i++)
        {
            audioSourceObjects[i] = new GameObject();
            audioSourceObjects[i].transform.parent = transform;
            audioSourceObjects[i].name = "AudioSource";
        }
        achievementAudio = audioSourceObjects[0].AddComponent<AudioSource>();
        achievementAudio.clip = achievementSound;
        SetupAudioSource(achievementAudio);

        comboAudio = audioSourceObjects[1].AddComponent<AudioSource>();
        comboAudio.clip = comboSound;
        SetupAudioSource(comboAudio);
    }

    public void Update()
    {
        if (refreshSlotPositions)
        {
            refreshSlotPositions = false;
            UpdateSlotLocations();
        }
    }

    public void ShowAchievementNotice(AchievementInfo a)
    {
        string s;

        if (RollDisplay.useBigUI)
        {
            s = "Unlocked: " + a.name + "!";
        }
        else
        {
            s = "Achievement Unlocked: " + a.name + "!";
        }

        ShowNotice(s);

        if (RollAudio.isSoundOn())
        {
            achievementAudio.Play();
        }
    }

    public void ShowComboNotice(ChainBonus chainBonus)
    {
        string s;

        if (RollDisplay.useBigUI)
        {
            // The displayed count is one more than getLength(); a chain of length 2 reads "3 X
            // Combo".
            s = (chainBonus.getLength() + 1) + " X Combo: +" + chainBonus.pointValue + " points!";
        }
        else
        {
            s = (chainBonus.getLength() + 1) + " X Combo Bonus: +" + chainBonus.pointValue + " points!";
        }

        ShowNotice(s);

        if (RollAudio.isSoundOn())
        {
            // The pitch is 1 plus 0.2 per chain link, for example 1.4 at length 2, passed through
            // CW.Clamp with bounds 1 and 1.5.
            comboAudio.pitch = CW.Clamp(1f + chainBonus.getLength() * 0.2f, 1f, 1.5f);
            comboAudio.PlayOneShot(comboSound);
        }
    }

    public void DismissAll()
    {
        // PanelWait runs on each panel, so stopping the panel's coroutines also cancels its timer.
        // Only panels already shown are animated out.
        foreach (NotificationPanel p in nControllers)
        {
            p.StopAllCoroutines();
            if (p.isAdded)
            {
                p.AnimateOut();
            }
        }

        slots = new NotificationPanel[maxNotifications * 3];
        activeNotifications = 0;
        refreshSlotPositions = true;
    }

    public void ShowNotice(string s)
    {
        // Notices outside unpaused story play are dropped, as are notices when no free panel is
        // found.
        if (RollModel.gameInPlay && !RollModel.gameIsPaused && LevelManager.currentMode == RollEnums.GameMode.Story)
        {
            NotificationPanel p = GetNextPanel();
            if (p != null)
            {
                p.SetText(s);
                AddPanel(p);
            }
        }
    }

    void AddPanel(NotificationPanel n)
    {
        // When every slot is taken, the panel is not placed and stays hidden.
        if (activeNotifications < slots.Length)
        {
            activeNotifications++;

            if (flip)
            {
                flip = false;
                n.Flip();
            }
            else
            {
                flip = true;
            }

            // The panel is appended after the last active one; UpdateSlotLocations later trims the
            // list to the visible rows.
            n.slot = activeNotifications - 1;
            slots[n.slot] = n;
            refreshSlotPositions = true;
        }
    }

    /// <summary>
    /// After 3 s the panel is removed and its slot cleared, leaving a gap that the next refresh
    /// closes.
    /// </summary>
    IEnumerator PanelWait(NotificationPanel p)
    {
        yield return new WaitForSeconds(3f);
        RemovePanel(p);
        slots[p.slot] = null;
    }

    void RemovePanel(NotificationPanel p)
    {
        p.AnimateOut();
        // The panel moves to row -1, one spacing above the top row, while it rotates out.
        p.gameObject.MoveTo(new Vector3(p.transform.position.x, GetSlotPositionY(-1), p.transform.position.z), 0.3f, 0f, EaseType.easeOutSine);
        p.StopAllCoroutines();
        activeNotifications--;
        refreshSlotPositions = true;
    }

    void UpdateSlotLocations()
    {
        // Compaction: each empty slot is filled by the next non-null entry further down. The pass
        // stops at the first empty slot with nothing after it.
        bool wasBroken = true;

        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i] == null)
            {
                wasBroken = true;
                for (int j = i + 1; j < slots.Length; j++)
                {
                    if (slots[j])
                    {
                        wasBroken = false;
                        slots[i] = slots[j];
                        slots[i].slot = i;
                        slots[j] = null;
                        break;
                    }
                }
                if (wasBroken)
                {
                    break;
                }
            }
        }

        // lastPos is the last index of the unbroken run starting at 0, and activeNotifications
        // becomes its length.
        int lastPos = 0;
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i])
            {
                lastPos = i;
            }
            else
            {
                break;
            }
        }

        activeNotifications = lastPos + 1;

        // Keeps the newest maxNotifications panels at the top. With 3 rows and 5 panels, lastPos
        // is 4 and idDiff is 2: slots 0 and 1 are removed, and slots 2 to 4 move to rows 0 to 2.
        if (lastPos >= maxNotifications)
        {
            int idDiff = lastPos + 1 - maxNotifications;

            for (int i = 0; i < maxNotifications; i++)
            {
                NotificationPanel a = slots[i];
                NotificationPanel b = slots[i + idDiff];

                if (a && b)
                {
                    if (i < idDiff)
                    {
                        RemovePanel(a);
                    }

                    slots[i] = slots[i + idDiff];
                    slots[i].slot = i;
                }
            }
        }

        // Entries from maxNotifications onward are cleared. Those already shown are animated out,
        // and those never shown are just released.
        for (int i = maxNotifications; i < slots.Length; i++)
        {
            if (slots[i])
            {
                if (slots[i].isAdded)
                {
                    RemovePanel(slots[i]);
                }
                else
                {
                    slots[i].isActive = false;
                    slots[i] = null;
                }
            }
        }

        for (int i = 0; i < maxNotifications; i++)
        {
            if (slots[i])
            {
                if (!slots[i].isAdded)
                {
                    slots[i].gameObject.SetActive(true);
                    slots[i].isAdded = true;
                    // A new panel starts one row below the last active row and then tweens to its
                    // own row over 0.3 s, like every other panel.
                    slots[i].transform.position = new Vector3(slots[i].transform.position.x, GetSlotPositionY(activeNotifications), slots[i].transform.position.z);
                    slots[i].AnimateIn();
                    slots[i].StartCoroutine(PanelWait(slots[i]));
                }
                slots[i].gameObject.MoveTo(new Vector3(slots[i].transform.position.x, GetSlotPositionY(i), slots[i].transform.position.z), 0.3f, 0f, EaseType.easeOutSine);
            }
        }
    }

    private float GetSlotPositionY(int n)
    {
        return topSlotY - (n * verticalSpacing);
    }

    /// <summary>
    /// The cursor advances before the check, so the first call tries index 1. Only that one panel
    /// is checked; if it is busy, null is returned rather than searching further.
    /// </summary>
    private NotificationPanel GetNextPanel()
    {
        panelFocus++;
        if (panelFocus >= nControllers.Length)
        {
            panelFocus = 0;
        }

        if (!nControllers[panelFocus].isActive && !nControllers[panelFocus].isAdded)
        {
            return nControllers[panelFocus];
        }
        return null;
    }

    void SetupAudioSource(AudioSource a)
    {
        // Custom rolloff, no looping and a centred pan.
        a.rolloffMode = AudioRolloffMode.Custom;
        a.loop = false;
        a.pan = 0f;
    }
}
