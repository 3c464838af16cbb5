/*
 * Runs a quiz round in which each question picks a robot model, a picture, a silhouette picture
 * and a camera, then fills the quiz window with answers read from the current node's attributes.
 * DoShowQuestion reads the node and calls the SetCurrent methods, which store the chosen objects
 * in the current fields. DoRight and DoWrong later switch to the stored camera, and only a right
 * answer starts the stored robot's animation. Robot animations are held through the Animation
 * speed: ResetAnim sets speed 0 at a stored time, and StartAnim sets speed 1 from it. robots and
 * robotAnimTimes are parallel arrays matched by index.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class LogicQuizRobot : LogicQuiz
{
    public GameObject[] robots;
    /// <summary>
    /// One start time per entry of robots, at the same index; SetCurrentRobot and ResetAnim read
    /// robotAnimTimes[i] for every robot index, so it must be at least as long as robots.
    /// </summary>
    public float[] robotAnimTimes;
    public Camera[] cameras;
    public Texture2D[] images;
    public Camera currentCamera;
    public Texture2D currentImage;
    public Texture2D currentImageSilouette;
    public GameObject currentRobot;
    /// <summary>
    /// Animation time copied from robotAnimTimes when the robot is chosen; StartAnim plays from it.
    /// </summary>
    public float currentRobotTime;
    public LogicQuizRobot()
    {
        robots = new GameObject[0];
        robotAnimTimes = new float[0];
        cameras = new Camera[0];
        images = new Texture2D[0];
    }
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        ResetAnim();
    }
    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        ResetAnim();
    }
    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
        ResetAnim();
    }
    public override void DoGetCurrentQuestion()
    {
        base.DoGetCurrentQuestion();
    }
    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }
    public override void Awake()
    {
        base.Awake();
        int i = default(int);
        // Times are only filled in when the array is empty, so values set beforehand are kept.
        // Each robot appends exactly one entry, which keeps the indices aligned with robots. The
        // entry is 0 when the robot, its Animation or its default clip is missing.
        if (robotAnimTimes.Length == 0)
        {
            i = 0;
            for (; i < robots.Length; i++)
            {
                float time = 0;
                if (robots[i] && robots[i].GetComponent<Animation>() && robots[i].GetComponent<Animation>().clip)
                    time = robots[i].GetComponent<Animation>()[robots[i].GetComponent<Animation>().clip.name].time;
                robotAnimTimes = (float[])RuntimeServices.AddArrays(typeof(float), robotAnimTimes, new float[] { time });
            }
        }
    }
    public override void Start()
    {
        base.Start();
    }
    public override void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Takes the first image whose name matches and passes it to the WindowQuizRobot on the quiz
    /// window, if that component exists. With no match nothing changes, so the previous image
    /// stays.
    /// </summary>
    public override void SetCurrentImage(string imageName)
    {
        int i = default(int);
        for (i = 0; i < images.Length; i++)
        {
            if (images[i].name == imageName)
            {
                currentImage = images[i];
                if (windowQuiz && (WindowQuizRobot)windowQuiz.GetComponent(typeof(WindowQuizRobot)))
                    ((WindowQuizRobot)windowQuiz.GetComponent(typeof(WindowQuizRobot))).SetImage(currentImage);
                break;
            }
        }
    }
    /// <summary>
    /// Maps an answer number to a camera name: 1 camera_alul, 2 camera_felul, 3 camera_elol, 4
    /// camera_hatul, 5 camera_oldal. Any other value does nothing and leaves the previous camera in
    /// place. This includes 0, which DoShowQuestion passes when the node has no nolang_helyes.
    /// </summary>
    public override void SetCurrentCamera(int valaszIndex)
    {
        if (valaszIndex == 1)
        {
            SetCurrentCamera("camera_alul");
        }
        else
        {
            if (valaszIndex == 2)
            {
                SetCurrentCamera("camera_felul");
            }
            else
            {
                if (valaszIndex == 3)
                {
                    SetCurrentCamera("camera_elol");
                }
                else
                {
                    if (valaszIndex == 4)
                    {
                        SetCurrentCamera("camera_hatul");
                    }
                    else
                    {
                        if (valaszIndex == 5)
                        {
                            SetCurrentCamera("camera_oldal");
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The first camera with that name wins; with no match currentCamera is left unchanged.
    /// </summary>
    public override void SetCurrentCamera(string cameraName)
    {
        int i = default(int);
        for (i = 0; i < cameras.Length; i++)
        {
            if (cameras[i].name == cameraName)
            {
                currentCamera = cameras[i];
                break;
            }
        }
    }
    public override void SetCurrentImageSilouette(string imageName)
    {
        int i = default(int);
        for (i = 0; i < images.Length; i++)
        {
            if (images[i].name == imageName)
            {
                currentImageSilouette = images[i];
                if (windowQuiz && (WindowQuizRobot)windowQuiz.GetComponent(typeof(WindowQuizRobot)))
                    ((WindowQuizRobot)windowQuiz.GetComponent(typeof(WindowQuizRobot))).SetImageSilouette(currentImageSilouette);
                break;
            }
        }
    }
    /// <summary>
    /// Shows only the named robot by activating it and deactivating every other one. There is no
    /// break, so an unknown name hides all robots while currentRobot keeps its old value. With
    /// duplicate names the last match becomes current.
    /// </summary>
    public override void SetCurrentRobot(string robotName)
    {
        int i = default(int);
        for (i = 0; i < robots.Length; i++)
        {
            if (robots[i].name == robotName)
            {
                currentRobot = robots[i];
                currentRobotTime = robotAnimTimes[i];
                robots[i].SetActive(true);
            }
            else
            {
                robots[i].SetActive(false);
            }
        }
    }
    public override void ResetAnim()
    {
        int i = default(int);
        for (i = 0; i < robots.Length; i++)
        {
            if (robots[i] && robots[i].GetComponent<Animation>())
                this.ResetAnim(robots[i].GetComponent<Animation>(), robotAnimTimes[i]);
        }
    }
    public override void ResetAnim(Animation anim)
    {
        this.ResetAnim(anim, 0);
    }
    /// <summary>
    /// Play is called first so the clip's state is active. Setting its time and then speed 0 holds
    /// the model at that pose instead of running the clip. Nothing happens without a default clip.
    /// </summary>
    public override void ResetAnim(Animation anim, float time)
    {
        if (anim && anim.clip)
        {
            anim.Play();
            anim[anim.clip.name].time = time;
            anim[anim.clip.name].speed = 0;
        }
    }
    public override void StartAnim(Animation anim)
    {
        this.StartAnim(anim, 0);
    }
    /// <summary>
    /// Same steps as ResetAnim but with speed 1, so the clip runs forward from the given time.
    /// </summary>
    public override void StartAnim(Animation anim, float time)
    {
        if (anim && anim.clip)
        {
            anim.Play();
            anim[anim.clip.name].time = time;
            anim[anim.clip.name].speed = 1f;
        }
    }
    public override void StartAnim()
    {
        if (currentRobot && currentRobot.GetComponent<Animation>())
            this.StartAnim(currentRobot.GetComponent<Animation>(), currentRobotTime);
    }
    /// <summary>
    /// A right answer switches to the chosen camera and starts the chosen robot's animation;
    /// DoWrong only switches the camera.
    /// </summary>
    public override void DoRight()
    {
        base.DoRight();
        this.ChangeCamera();
        this.StartAnim();
    }
    public override void DoWrong()
    {
        base.DoWrong();
        this.ChangeCamera();
    }
    /// <summary>
    /// With no camera chosen yet, nothing switches.
    /// </summary>
    public override void ChangeCamera()
    {
        if (currentCamera)
            this.DoSwitchCamera(currentCamera.name);
    }
    /// <summary>
    /// Coroutine: polls every half second until currentNode is set, logging each wait, before it
    /// reads the node.
    /// </summary>
    public override System.Collections.IEnumerator DoShowQuestion(int shuffle)
    {
        int i = default(int);
        while (RuntimeServices.EqualityOperator(currentNode, null))
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("!currentNode");
        }
        if (windowQuiz && gotNodes && currentNode != null)
        {
            // The question text is the shared kerdes of allNodes followed by the node's own
            // kerdes; either part is empty when missing.
            string question2 = string.Empty;
            if (allNodes.HasAttribute("kerdes"))
                question2 = RuntimeServices.op_Addition(question2, allNodes.attributes["kerdes"]);
            if (currentNode.HasAttribute("kerdes"))
                question2 = RuntimeServices.op_Addition(question2, currentNode.attributes["kerdes"]);
            string imageName = string.Empty;
            if (currentNode.HasAttribute("nolang_kep"))
                imageName = currentNode.attributes["nolang_kep"];
            SetCurrentImage(imageName);
            int cameraIndex = default(int);
            if (currentNode.HasAttribute("nolang_helyes"))
                cameraIndex = UnityBuiltins.parseInt(currentNode.attributes["nolang_helyes"]);
            SetCurrentCamera(cameraIndex);
            // imageName is reused, so without nolang_kep_silouette the silhouette is set to the
            // same image named by nolang_kep.
            if (currentNode.HasAttribute("nolang_kep_silouette"))
                imageName = currentNode.attributes["nolang_kep_silouette"];
            SetCurrentImageSilouette(imageName);
            string robotName = string.Empty;
            if (currentNode.HasAttribute("nolang_robot"))
                robotName = currentNode.attributes["nolang_robot"];
            SetCurrentRobot(robotName);
            windowQuiz.SetQuestion(question2);
            windowQuiz.ClearAnswers();
            if (currentNode.HasAttribute("nolang_helyes"))
            {
                // nolang_helyes may list several numbers separated by commas, each the one-based
                // number of a valasz attribute that counts as right.
                string[] rightAnswers = currentNode.attributes["nolang_helyes"].Split(new char[] { ',' });
                int[] rightAnswersInt = new int[rightAnswers.Length];
                for (i = 0; i < rightAnswers.Length; i++)
                {
                    rightAnswersInt[i] = UnityBuiltins.parseInt(rightAnswers[i]);
                }
                int answerCount = 0;
                // Reads valasz1, valasz2 and so on up to valasz99, and stops at the first missing
                // number. Blank answers are skipped without taking a slot, so answerCount, not i,
                // is the position in the window. Example: valasz1 "A", valasz2 " " and valasz3 "C"
                // with nolang_helyes "3" add A at 0 and C at 1, and mark 1 correct.
                for (i = 1; i <= 99; i++)
                {
                    string attributeName = RuntimeServices.op_Addition("valasz", i);
                    if (currentNode.HasAttribute(attributeName))
                    {
                        string valasz = currentNode.attributes[attributeName];
                        if (!string.IsNullOrEmpty(valasz) && valasz.Trim() != string.Empty)
                        {
                            bool right = IsIntInArray(i, rightAnswersInt);
                            windowQuiz.AddAnswer(valasz);
                            if (right)
                                windowQuiz.SetCorrectAnswer(answerCount);
                            answerCount++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            DoShowScore();
            // The window is shown again only when it is disabled or fading out, so a window that
            // is already visible is not shown again.
            if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
                windowQuiz.Show();
        }
        // Feedback is prepared even when the window or node checks above failed.
        if (feedback)
            feedback.PrepareFeedback();
    }
    public override void ResetLogic()
    {
        base.ResetLogic();
    }
    public override void ResetData()
    {
        base.ResetData();
    }
    public override void ResetWindows()
    {
        base.ResetWindows();
    }
    public override void ResetWindowQuiz()
    {
        base.ResetWindowQuiz();
    }
}
