/*
 * An end-of-level score summary that counts five fields up one after another in FixedUpdate, then
 * pops in the earned stars. SetLevelScores must supply the scores before PanelAdded starts the
 * tally. countFocus walks from 0 to 4 through time, time bonus, destruction, combo and total, and
 * each count call adds one step until the goal is reached. At 5 the tally ends and starPop
 * reschedules itself every 0.3 seconds until all earned stars show. The tally sound rises in pitch
 * for positive goals and falls for negative ones.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class PostgamePanel : InGamePanel {
	
	public AudioClip starPopSound;
	public AudioClip threeStarSound;
	public GameObject[] stars = new GameObject[3];
	public GameObject starPanel;
	public UIButton3D[] scoreInfoButtons;
	public SpriteText timeLabel;
	public ParticleSystem threeStarBurst;
	
	public LevelScores levelScores { get; private set; }
	
	/// <summary>
	/// Step sizes for the count, largest first, set for each field by setupBreaks.
	/// </summary>
	int[] breaks = new int[3];
	
	int starCounter = 0;
	
	PanelButtons panelButtons;
	
	int countGoal = 100;
	
	/// <summary>
	/// Indexed by countFocus, so this order matches the tally order in FixedUpdate.
	/// </summary>
	SpriteText[] countFields = new SpriteText[5];
	bool isCounting;
	bool countReady;
	int countFocus;
	int counter;
	int difference;
	bool starsPoped;
	
	AudioSource popSoundSource;
	AudioSource threeStarSource;
	
	void Awake() {
		countFields[0] = GetDynamicText("YourTime");
		countFields[1] = GetDynamicText("TimeBonus");
		countFields[2] = GetDynamicText("Destruction");
		countFields[3] = GetDynamicText("ComboBonus");
		countFields[4] = GetDynamicText("TotalScore");
		
		panelButtons = CW.NewGO<PanelButtons>("GUI/PanelButtons",transform);
		panelButtons.SetParent(this);
		CW.SetLocal_Z(panelButtons.transform,-1f);
		CW.SetLocal_Y(panelButtons.transform,-38.5f);
		
		popSoundSource = CW.NewComponentGO<AudioSource>(transform);
		popSoundSource.playOnAwake = false;
		popSoundSource.clip = starPopSound;
		
		threeStarSource = CW.NewComponentGO<AudioSource>(transform);
		threeStarSource.playOnAwake = false;
		threeStarSource.clip = threeStarSound;
		
		RollDisplay.setScaleByDevice(transform,1.15f);
		
		foreach(UIButton3D uib  in scoreInfoButtons) {
			uib.AddInputDelegate(ShowLevelInfo);
		}
	}
	
	void ShowLevelInfo(ref POINTER_INFO p) {
		if(p.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			LevelManager.ShowStarRequirements(LevelManager.currentWorld,LevelManager.currentLevel);
		}
	}
	
	SpriteText GetDynamicText(string pathName) {
		return transform.Find("Summary/DynamicText/"+pathName).GetComponent<SpriteText>();
	}
	
	void Start () {
		foreach(GameObject g in stars) {
			g.SetActive(false);
		}
	}
	
	public override void PanelAdded () {
		tallyScores();
	}
	
	public void SetLevelScores(LevelScores newScores) {
		levelScores = newScores;
		// A negative time bonus is a penalty, so the label changes while the value counts down
		// below zero.
		if(levelScores.timeBonus < 0) {
			timeLabel.Text = "TIME PENALTY";
		}

	}

	public void tallyScores() {
		isCounting = true;
	}
	
	void restartSound() {
		if(RollAudio.isSoundOn()) {
			audio.pitch = 1;
			audio.Play();
		}
	}
	
	void FixedUpdate() {
		if(isCounting) {
			switch(countFocus)
			{
			case 0:
				count(levelScores.timeComplete,true);
				break;
			case 1:
				count(levelScores.timeBonus,false);
				break;
			case 2:
				count(levelScores.destructionScore,false);
				break;
			case 3:
				count(levelScores.comboScore,false);
				break;
			case 4:
				count(levelScores.finalScore,false);
				break;
			case 5:
				//stars Animate here
				isCounting = false;
				audio.loop = false;
				starPop();
				break;
			}
		}
	}
	
	void count(int goal, bool timeFormat) {
		// The first call for a field resets the counter and picks the step sizes. countReady stays
		// true until the field reaches its goal.
		if(!countReady) {
			countGoal = goal;
			counter = 0;
			setupBreaks(goal);
			countReady = true;
		}
		if(goal < 0) {
			audio.pitch -= 0.01f;
		} else {
			audio.pitch += 0.02f;
		}
		if(!audio.isPlaying) {
			restartSound();
		}
		
		// Magnitudes are compared so that negative goals count the same way. A goal of -300 with
		// steps 128, 64 and 32 goes -128, -256, -288, then snaps to -300.
		difference = Mathf.Abs(countGoal)-Mathf.Abs(counter);
		if(difference > breaks[0]) {
			counter += breaks[0]*CW.Sign(countGoal);
		} else if (difference > breaks[1]) {
			counter += breaks[1]*CW.Sign(countGoal);
		} else if (difference > breaks[2]) {
			counter += breaks[2]*CW.Sign(countGoal);
		} else {
			counter = countGoal;
			countReady = false;
		}
		if(timeFormat) {
			countFields[countFocus].Text = RollModel.TimeFormat(counter);
		} else {
			countFields[countFocus].Text = string.Format("{0:n0}",counter);
		}
		// Once the goal is reached, the sound resets and the next field takes focus on the
		// following tick.
		if(!countReady) {
			audio.pitch = 1;
			audio.Stop();
			countFocus++;
		}
		
	}
	
	void setupBreaks(int goal) {
		// Goals under 5120 use fixed steps. Larger goals step by 1/40, 1/80 and 1/160 of the goal,
		// so 16000 uses 400, 200 and 100.
		if(Mathf.Abs(goal) < 5*1024) {
			breaks[0] = 128;
			breaks[1] = 64;
			breaks[2] = 32;
		} else {
			breaks[0] = Mathf.Abs(goal/40);
			breaks[1] = Mathf.Abs(goal/80);
			breaks[2] = Mathf.Abs(goal/160);
			for (int i = 0; i < breaks.Length; i++) {
				if(breaks[i] < 1) {
					breaks[i] = 1;
				}
			}
		}
	}
	
	void starPop() {
		starsPoped = true;
		// Each star reschedules this method 0.3 seconds later, so it stops once starCounter
		// reaches the earned count.
		if(starCounter < levelScores.stars) {
			stars[starCounter].SetActive(true);
			
			iTween.ScaleFrom(stars[starCounter], iTween.Hash("time",1f,"easetype",iTween.EaseType.easeOutElastic,"scale",Vector3.zero));
			starCounter++;
			// The third star also plays the three-star sound and emits 200 burst particles.
			if(starCounter >= 3)
			{
				if(RollAudio.isSoundOn()) {
					threeStarSource.Play();
				}
				threeStarBurst.Emit(200);
			}
			if(RollAudio.isSoundOn()) {
				popSoundSource.Play();
				// Each later star pops half a step higher in pitch.
				popSoundSource.pitch += 0.5f;
			}
			CW.InvokeSafe(this,starPop,0.3f);
		}
	}
	void OnEnable() {
		// When the panel is re-enabled after the stars have popped, the earned stars show at once
		// at 0.55 scale without animation.
		if(starsPoped) {
			for (int i = 0; i < stars.Length; i++) {
				if(i<levelScores.stars) {
					stars[i].SetActive(true);
					CW.SetLocalScale(stars[i],.55f);
				} else {
					stars[i].SetActive(false);
				}
			}
		} else {
			foreach(GameObject s in stars) {
				s.SetActive(false);
			}
		}
	}
}
