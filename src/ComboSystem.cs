/*
 * Judges button presses against the song's beats and against a tree of multi-press combos.
 * CheckForCombo is called each frame with the song position. It keeps beatIndex on the beat being
 * judged and grades a press by its distance from that beat. A press in the good window that
 * matches a root child of the tree spawns follow-up beats for that combo, and later presses are
 * timed from the combo's starting beat until a leaf pays bonus points or a late or missing step
 * drops the combo. Every grade goes through FinishBeat or ApplyScore, which feed
 * ScoreHealthSystem.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ScoreHealthSystem))]
public class ComboSystem : MonoBehaviour {

    public ShowFeedback showFeedback;
    public BeatController playerBeatController;
    public TileController tileController;
    public GameObject comboBeatPrefab;
    public GameObject invalidComboBeatPrefab;
    /// <summary>
    /// These are half-widths, in seconds, of the judging windows around a beat, read from the
    /// difficulty settings in Start. A press counts when its absolute offset is strictly below the
    /// range.
    /// </summary>
    private float goodRange;
    private float greatRange;
    private float badRange;
    public int pointsCombo1;
    public int pointsCombo2;
    public int pointsCombo3;
    public int pointsCombo4;

    /// <summary>
    /// This is the list AudioController hands over; spawned combo beats are stored on the
    /// controllers of its entries.
    /// </summary>
    private List<Beat> beats;

    /// <summary>
    /// Index of the beat being judged; it only moves forward, one step at a time.
    /// </summary>
    private int beatIndex;

    private AudioSource audioSource;

    /// <summary>
    /// Beat index the running combo started on; every step's due time is measured from that beat's
    /// time.
    /// </summary>
    private int comboBeatIndex;

    /// <summary>
    /// A combo step. key is the input button to press, time is the seconds from this step to the
    /// combo's last step, isLeaf marks the last step, and points is the bonus paid there.
    /// </summary>
    public class TreeNode {
        private string key;
        private float time;
        private List<TreeNode> children;
        private bool isLeaf;
        private int points;

        public TreeNode (string newKey, float newTime, bool newIsLeaf, int newPoints = 0) {
            key = newKey;
            time = newTime;
            isLeaf = newIsLeaf;
            points = newPoints;
            children = new List<TreeNode>();
        }

        public void addChild (TreeNode child) {
            children.Add(child);
        }

        public string getKey () {
            return key;
        }

        public float getTime () {
            return time;
        }

        public List<TreeNode> getChildren () {
            return children;
        }

        public bool getIsLeaf () {
            return isLeaf;
        }

        public int getPoints () {
            return points;
        }
    };

    private TreeNode root;
    private TreeNode currentNode;
    /// <summary>
    /// Holds the time of the combo's first node, so totalTime minus a node's time gives that step's
    /// offset from the starting beat.
    /// </summary>
    private float totalTime;

    private bool inACombo; // if true, make sure to not update beats maually, only by combo tree
    /// <summary>
    /// Set once the current beat has been attempted or charged, so the beat is graded at most once;
    /// cleared whenever beatIndex advances.
    /// </summary>
    private bool startComboAttemptMade;

    private bool inBeatRange;

    private ScoreHealthSystem scoreHealth;

    public void SetBeats(List<Beat> newBeats)
    {
        beats = newBeats;
    }

	void Start () {
        beatIndex = 0;
        
        // can change the tree, levels of the tree, and points for the combos to our liking
        root = new TreeNode("", -1, false);
        // Root children are the buttons that can start a combo. Combo1 alone is a leaf, so it
        // completes on the first press. Points are copied from the public fields here, so later
        // changes to those fields don't reach the built nodes.
        TreeNode child1 = new TreeNode("Combo1", 0, true, pointsCombo1);
        TreeNode child2 = new TreeNode("Combo2", .5f, false);
        TreeNode child21 = new TreeNode("Combo1", 0, true, pointsCombo2);
        TreeNode child3 = new TreeNode("Combo3", .75f, false);
        TreeNode child4 = new TreeNode("Combo4", .25f, false);
        TreeNode child31 = new TreeNode("Combo2", 0, true, pointsCombo3);
        // Child times count down to 0 at the end: a 1.25 start with a 0.75 follow-up places the
        // second beat 0.5 after the first. Each step hangs under the one before it, so Combo3,
        // Combo4 (+0.5), Combo2 (+0.75) and Combo4, Combo1 (+0.5), Combo3 (+0.75), Combo2 (+1.25)
        // are chains.
        TreeNode child41 = new TreeNode("Combo4", 1.25f, false);
        TreeNode child411 = new TreeNode("Combo1", .75f, false);
        TreeNode child412 = new TreeNode("Combo3", .5f, false);
        TreeNode child413 = new TreeNode("Combo2", 0, true, pointsCombo4);

        root.addChild(child1);
        root.addChild(child2);
        root.addChild(child3);
        root.addChild(child41);

        child2.addChild(child21);
        child3.addChild(child4);
        child4.addChild(child31);
        child41.addChild(child411);
        child411.addChild(child412);
        child412.addChild(child413);

        currentNode = root;
        totalTime = -1;

        // No miss is charged before a beat's window, so the first beat is open like every other.
        startComboAttemptMade = false;
        inACombo = false;

        scoreHealth = GetComponent<ScoreHealthSystem>();
        // Start reads the judging windows once, so the difficulty must be set before this
        // component starts.
        goodRange = GameManager.difficultyState.diff.GoodRange;
        greatRange = GameManager.difficultyState.diff.GreatRange;
        badRange = GameManager.difficultyState.diff.BadRange;
    }

    public void HitObstacle ()
    {
        Debug.Log("Hit obstacle");
        ApplyScore(ScoreHealthSystem.ScoreType.Obstacle);
    }

    /// <summary>
    /// Used for hits that have no beat object of their own; every such score is also passed to the
    /// player's beat controller.
    /// </summary>
    public void ApplyScore(ScoreHealthSystem.ScoreType scoreType)
    {
        if (playerBeatController!=null) {
            playerBeatController.FinishBeat(scoreType);
        }
        showFeedback.ActivateText(scoreType);
        scoreHealth.updateGenScore(scoreType);
    }


    /// <summary>
    /// Only Miss, Bad and BadCombo also reach the player's beat controller. Every grade finishes
    /// the given beat, shows feedback and updates the score.
    /// </summary>
    private void FinishBeat(BeatController beatController, ScoreHealthSystem.ScoreType scoreType)
    {
        Debug.Log("Finished beat with " + scoreType, beatController.gameObject);
        if (scoreType == ScoreHealthSystem.ScoreType.Miss || 
            scoreType == ScoreHealthSystem.ScoreType.Bad || 
            scoreType == ScoreHealthSystem.ScoreType.BadCombo) {
            if (playerBeatController != null)
            {
                playerBeatController.FinishBeat(scoreType);
            }
        }
        beatController.FinishBeat(scoreType);

        showFeedback.ActivateText(scoreType);
        scoreHealth.updateGenScore(scoreType);
    }

    private void FinishLastChildBeat(int index, ScoreHealthSystem.ScoreType scoreType)
    {
        // Marks only the last spawned follow-up beat, and does nothing when the beat spawned none.
        List<BeatController> children = beats[index].beatController.childBeats;
        if (children.Count > 0)
        {
            FinishBeat(beats[index].beatController.childBeats[children.Count - 1], scoreType);
        } 
    }

    /// <summary>
    /// Spawns one beat per child of node. Each is placed after the current beat by the difference
    /// between the two remaining times and kept in child order, so a child's index finds its beat.
    /// For example, under Combo4 (1.25), Combo1 (0.75) lands 0.5 s after the beat.
    /// </summary>
    private void AddChildBeats(TreeNode node)
    {
        List<TreeNode> childrenNodes = node.getChildren();
        List<BeatController> childrenBeatControllers = new List<BeatController>(childrenNodes.Count);
        foreach (TreeNode n in childrenNodes)
        {
            float extraTime = node.getTime() - n.getTime();
            GameObject o = tileController.SpawnObject(beats[beatIndex].time + extraTime, comboBeatPrefab);
            BeatController bc = o.GetComponentInChildren<BeatController>();
            bc.SetControl(n.getKey());
            childrenBeatControllers.Add(bc);
        }
        beats[beatIndex].beatController.childBeats = childrenBeatControllers;
    }

    /// <summary>
    /// Uses the same placement as AddChildBeats but with the invalid prefab, and the spawned
    /// objects are not kept.
    /// </summary>
    private void AddInvalidChildBeats(TreeNode node)
    {
        List<TreeNode> childrenNodes = node.getChildren();
        foreach (TreeNode n in childrenNodes)
        {
            float extraTime = node.getTime() - n.getTime();
            tileController.SpawnObject(beats[beatIndex].time + extraTime, invalidComboBeatPrefab);
        }
    }
    public void CheckForCombo(float songPosition)
    {
        // Runs only while a next beat exists. With an empty list, Count - 1 is -1 and nothing
        // happens.
        if (beatIndex < beats.Count - 1)
        {
            // The two bad windows overlap when the gap between beats is under twice badRange. For
            // example, badRange 0.3 with beats at 1.0 and 1.4 gives 1.3 > 1.1.
            bool badRangesOverlap = ((beats[beatIndex].time + badRange) > (beats[beatIndex + 1].time - badRange));
            if (badRangesOverlap)
            {
                // With overlapping windows the judged beat switches at the midpoint, 1.2 in that
                // example, and a Miss is charged first if the beat had no attempt.
                bool pastOverlapLine = (songPosition > (beats[beatIndex].time + (beats[beatIndex + 1].time - beats[beatIndex].time) / 2));
                if (pastOverlapLine)
                {
                    if (!startComboAttemptMade)
                    {
                        Debug.Log("PAST_OVERLAP_LINE: player did not hit a button to start a combo: " + songPosition);
                        FinishBeat(beats[beatIndex].beatController, ScoreHealthSystem.ScoreType.Miss);
                        inACombo = false;
                        currentNode = root;
                    }


                    beatIndex++;
                    Debug.Log("Current beat is " + beatIndex);
                    startComboAttemptMade = false;
                }
            }
            else if (songPosition > (beats[beatIndex + 1].time - badRange))
            {
                //player missed the meter
                if (inACombo)
                {

                    // go back to normal beat, since the player didn't finish the combo
                    Debug.Log("player did not end the combo in time: " + songPosition);
                    // Once the next beat's bad window opens, a running combo is dropped and its
                    // last follow-up beat is graded Bad. Returning here leaves beatIndex in place,
                    // and the next frame, now outside a combo, advances it.
                    inACombo = false;
                    currentNode = root;
                    FinishLastChildBeat(beatIndex, ScoreHealthSystem.ScoreType.Bad);
                    return;
                }
                else
                {
                    beatIndex++;
                    Debug.Log("Current beat is " + beatIndex);

                    startComboAttemptMade = false;
                }
            }

            // Offsets are song position minus beat time, so both windows are symmetric and
            // exclusive at their edges.
            bool inGoodBeatRange = (songPosition - beats[beatIndex].time > -1 * goodRange) && (songPosition - beats[beatIndex].time < goodRange);
            bool inBadBeatRange = (songPosition - beats[beatIndex].time > -1 * badRange) && (songPosition - beats[beatIndex].time < badRange);

            // GetButtonDown is true only on the frame a button goes down, so a held button counts
            // once.
            bool pressedButton = Input.GetButtonDown("Combo1") ||
                              Input.GetButtonDown("Combo2") ||
                              Input.GetButtonDown("Combo3") ||
                              Input.GetButtonDown("Combo4");

            // Starting a combo needs a fresh press inside the good window. A press whose key
            // matches no child still uses up the attempt.
            if (inGoodBeatRange && pressedButton && !startComboAttemptMade && !inACombo)
            {
                startComboAttemptMade = true;
                List<TreeNode> children = currentNode.getChildren();
                foreach (TreeNode item in children)
                {
                    if (Input.GetButtonDown(item.getKey()))
                    {
                        // neededTime is the room left before the next beat's bad window opens.
                        // With the next beat 1.0 s later and badRange 0.3 it is 0.7, so Combo3
                        // (0.75) and Combo4 (1.25) get BadCombo and invalid markers while Combo2
                        // (0.5) is accepted. Leaves need no room.
                        float neededTime = beatIndex < beats.Count - 1 ? beats[beatIndex+1].time - badRange - beats[beatIndex].time : float.MaxValue;
                        if (beatIndex < beats.Count - 1 && !item.getIsLeaf() && neededTime < item.getTime()) {
                            Debug.Log("Combo picked too long: " + item.getTime());
                            AddInvalidChildBeats(item);
                            FinishBeat(beats[beatIndex].beatController, ScoreHealthSystem.ScoreType.BadCombo);
                            break;
                        }
                        AddChildBeats(item);

                        // The combo becomes active before the starting beat is graded; a leaf
                        // closes it again below.
                        comboBeatIndex = beatIndex;
                        currentNode = item;
                        totalTime = item.getTime();
                        inACombo = true;

                        bool inGreatBeatRange = (songPosition - beats[beatIndex].time > -1 * greatRange) && (songPosition - beats[beatIndex].time < greatRange);
                        if (inGreatBeatRange)
                        {
                            FinishBeat(beats[beatIndex].beatController, ScoreHealthSystem.ScoreType.Great);
                        }
                        else
                        {
                            FinishBeat(beats[beatIndex].beatController, ScoreHealthSystem.ScoreType.Good);
                        }
                        if (item.getIsLeaf())
                        {
                            Debug.Log("finished the combo at " + songPosition + " for " + beatIndex + ":" + beats[beatIndex].time + " = " + (songPosition - beats[beatIndex].time));
                            scoreHealth.addComboPoints(item.getPoints());
                            inACombo = false;
                            currentNode = root;
                        }
                        break;
                    }
                }
            }
            else if (!inGoodBeatRange && pressedButton)
            {
                if (inACombo)
                {
                    List<TreeNode> children = currentNode.getChildren();
                    for (int i = 0; i < children.Count; i++)
                    {
                        TreeNode item = children[i];
                        if (Input.GetButtonDown(item.getKey()))
                        {
                            currentNode = item;
                            // diff is the step's offset from the combo's starting beat. In the
                            // Combo4 chain totalTime is 1.25, so Combo1 (0.75) is due 0.5 s after
                            // that beat and Combo3 (0.5) is due 0.75 s after it.
                            float diff = totalTime - item.getTime();
                            // The step window uses the same good and great ranges, centred on the
                            // step's due time instead of on a beat.
                            bool inGoodStepRange = (beats[comboBeatIndex].time + diff - songPosition > -1 * goodRange) && (beats[comboBeatIndex].time + diff - songPosition < goodRange);
                            if (inGoodStepRange)
                            {
                                bool inGreatStepRange = (beats[comboBeatIndex].time + diff - songPosition > -1 * greatRange) && (beats[comboBeatIndex].time + diff - songPosition < greatRange);
                                if (inGreatStepRange)
                                {
                                    FinishBeat(beats[beatIndex].beatController.childBeats[i], ScoreHealthSystem.ScoreType.Great);
                                }
                                else
                                {
                                    FinishBeat(beats[beatIndex].beatController.childBeats[i], ScoreHealthSystem.ScoreType.Good);
                                }
                                if (item.getIsLeaf())
                                {
                                    Debug.Log("finished the combo at " + songPosition + " for " + beatIndex + ":" + beats[beatIndex].time + " = " + (songPosition - beats[beatIndex].time));
                                    scoreHealth.addComboPoints(item.getPoints());
                                    currentNode = root;
                                    inACombo = false;
                                }
                            }
                            else
                            {
                                //Missed the combo meter but didn't miss the button
                                Debug.Log("hit right button but not at the right time: " + songPosition);
                                // A matching key outside the step window drops the combo; a key
                                // that matches no child does nothing.
                                FinishBeat(beats[beatIndex].beatController.childBeats[i], ScoreHealthSystem.ScoreType.Bad);
                                inACombo = false;
                                currentNode = root;
                            }
                            break;
                        }
                    }
                }
                else
                {
                    //not in a combo and not too late
                    if (inBadBeatRange && !startComboAttemptMade)
                    {
                        // Outside a combo, an off-time press still inside the bad window grades
                        // the beat Bad and uses up its attempt; presses outside even that window
                        // are ignored.
                        Debug.Log("player hit a button to start a combo but not on start of beat and in the bad beat range: " + songPosition);
                        FinishBeat(beats[beatIndex].beatController, ScoreHealthSystem.ScoreType.Bad);
                        startComboAttemptMade = true;
                    }
                }
            }
            else if (!inGoodBeatRange && !pressedButton && inACombo)
            {
                // With no press this frame, any step overdue by more than goodRange is a Miss and
                // ends the combo. No step is checked while the song position is still inside the
                // main beat's good window.
                List<TreeNode> children = currentNode.getChildren();
                for (int i = 0; i < children.Count; i++)
                {
                    TreeNode item = children[i];
                    float diff = totalTime - item.getTime();
                    if (songPosition - (beats[comboBeatIndex].time + diff) > goodRange)
                    {
                        Debug.Log("player did not hit a button to continue the combo: " + songPosition);
                        FinishBeat(beats[beatIndex].beatController.childBeats[i], ScoreHealthSystem.ScoreType.Miss);
                        inACombo = false;
                        currentNode = root;
                    }
                }
            }
            // Passing the bad window with no attempt is a miss, charged only once because the
            // flag is then set.
            bool pastBadBeatRange = songPosition - beats[beatIndex].time > badRange;
            if (pastBadBeatRange && !pressedButton && !startComboAttemptMade)
            {
                Debug.Log("PAST BEAT RANGE " + beats[beatIndex].time + " player did not hit a button to start a combo: " + songPosition);
                FinishBeat(beats[beatIndex].beatController, ScoreHealthSystem.ScoreType.Miss);
                inACombo = false;
                currentNode = root;
                startComboAttemptMade = true;
            }
        }

    }

}
