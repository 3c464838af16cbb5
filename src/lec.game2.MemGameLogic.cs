/*
 * Runs a card-matching mini game on the Renderers under this object, each a card whose target y
 * rotation is held in rots: 0 is face down and 180 face up. Awake collects the cards and deals
 * pairs of textures from pics onto them; DoEnterLogic resets the quiz window, then StartMiniGame
 * deals again and enables input. Each frame Update turns a click or single tap into a CheckCards
 * call and eases the cards toward their targets. After a second without a click, it lets
 * CheckCards compare the two face-up cards. Matched pairs are hidden, and once every card is
 * matched DoEndGame reports a right answer.
 */
using UnityEngine;
using UnityEngine.UI;
public class MemGameLogic : LogicQuiz {
 
    public bool miniGameEnabled;
    public Texture[] pics;
    public float rotationSpeed = 5;
    private Renderer[] cards = new Renderer[0];
    private float[] rots;
    private int clicks = 0;
 
    private float timer;
    private float timeOut = 1;
 
    private GameObject[] tempCards = new GameObject[2];

    private int flippedTotal = 0;

    public override void DoEnterLogic(bool needReset) {
        base.DoEnterLogic(needReset);
        ResetWindowQuiz();
        StartMiniGame();
    }

    public override void DoExitLogic(bool needReset) {
        base.DoExitLogic(needReset);
    }

    public override void Awake() {       
       base.Awake();
       cards = gameObject.GetComponentsInChildren<Renderer>();
       rots = new float[cards.Length];
       miniGameEnabled = false;
       PrepareCards();
       RandomizeCards();
    }

    public override void Update() {
        base.Update();
        if(miniGameEnabled){            
           int touchCount = 0;
           touchCount = Input.touchCount;
           bool click = false;
           click = Input.GetButtonDown ("Fire1");
           if (click || (touchCount==1 && Input.GetTouch (0).phase == TouchPhase.Ended)) {
              Ray ray = new Ray ();
              if (click)
                 ray = ((Camera)k.cameraManager.GetCurrentCamera().GetComponent<Camera>()).ScreenPointToRay(Input.mousePosition); // Takes ray from the mouse click position to world game. 
              else
                 ray = ((Camera)k.cameraManager.GetCurrentCamera().GetComponent<Camera>()).ScreenPointToRay(Input.GetTouch(0).position); // Takes ray from the TOUCH click position to world game. 
              RaycastHit hit = new RaycastHit(); // A raycast is an invisible beam that can detect collisions. 
              int cNum = 0;
              foreach(Renderer c in cards){
                  // A card counts only if its collider is hit within 120 units and its renderer is
                  // still on, so matched cards cannot be picked again; each hit also restarts the
                  // timeout.
                  if((c.gameObject.GetComponent<Collider>() as Collider).Raycast(ray, out hit, 120.0f) && c.gameObject.GetComponent<Renderer>().enabled){
                     CheckCards(cNum);
                     timer = Time.time;
                  }
                  cNum++;
              }
        }
        RotateCards();
        CheckTimer();
       }
    }
    

    // Function randomizes the slide number on each card. Similar to dealing a deck of cards form the top of the dear.
    public virtual void RandomizeCards(){
        // Starts from all-zero targets and snaps every card face down before dealing.
        rots = new float[cards.Length];
        ResetCards();
        if(pics==null || pics.Length==0) return;
        // pics is shuffled by a random number of swaps; Random.Range with int arguments excludes
        // its upper bound, so both indices stay in range.
        for(int i = 0; i<(Random.Range(100,1000));i++){
           int firstIndex = Random.Range(0, pics.Length);
           int secondIndex = Random.Range(0, pics.Length);
           Texture temp = pics[firstIndex];
           pics[firstIndex] = pics[secondIndex];
           pics[secondIndex] = temp;
        }

        int cardSlideNum = 0;
        int cardNum = 0;
        // Consecutive cards share a texture: cards 0 and 1 get pics[0], cards 2 and 3 get pics[1].
        // This requires pics to hold at least half as many entries as there are cards, rounded up.
        foreach (var c in cards) {
            c.GetComponent<Renderer>().material.mainTexture = pics[cardNum];
            cardSlideNum++;
            if(cardSlideNum==2){
                cardSlideNum=0;
                cardNum++;
            }
        }  
        
        //move textures
        for(int i1 = 0; i1<100;i1++){
           int c = Random.Range(0, cards.Length);
           int n = Random.Range(0, cards.Length);
           Texture temp = cards[c].GetComponent<Renderer>().material.mainTexture;
           cards[c].GetComponent<Renderer>().material.mainTexture = cards[n].GetComponent<Renderer>().material.mainTexture;
           cards[n].GetComponent<Renderer>().material.mainTexture = temp;
        }
    }

    public virtual void StartMiniGame(){
        miniGameEnabled = true;
        flippedTotal = 0;
        foreach (Renderer c in cards) {
            // Each card's renderer takes this component's own enabled state, which re-enables
            // cards hidden by earlier matches when the component is enabled; cards without a
            // collider get a BoxCollider so the raycast in Update can hit them.
            c.enabled = enabled;
            if(!((Collider)c.gameObject.GetComponent(typeof(Collider)))) c.gameObject.AddComponent(typeof(BoxCollider));
        }
        RandomizeCards();
    }

    public virtual void ResetCards(){
        int cNum = 0;
        foreach(Renderer c in cards){
            float temp =  rots[cNum];
            // Unlike RotateCards, this sets the y angle to its target at once.
            c.transform.localEulerAngles = new Vector3 (c.transform.localEulerAngles.x, temp = rots[cNum], c.transform.localEulerAngles.z);
            cNum++;
        }
    }

    public virtual void RotateCards(){
        int cNum = 0;
        foreach(Renderer c in cards){
            // Each frame moves every card a fraction of Time.deltaTime × rotationSpeed of the way
            // toward its target.
            float temp = Mathf.Lerp(c.transform.localEulerAngles.y,rots[cNum],Time.deltaTime*rotationSpeed);
            c.transform.localEulerAngles = new Vector3 (c.transform.localEulerAngles.x, temp, c.transform.localEulerAngles.z);
            cNum++;
        }
    }

    /// <summary>
    /// Called with a card index on a click, or with -1 from CheckTimer. When cards A and B are
    /// already face up, a third click first compares A and B, turns every card back, then turns the
    /// new card up, so at most two cards are face up at any time.
    /// </summary>
    public virtual void CheckCards(int cc){
        int cNum = 0;
        clicks = 0;
        int ic = 0;
        foreach(Renderer c in cards){
           if(rots[cNum]==180){
              tempCards[ic] = c.gameObject;
              ic ++;
           }
           cNum++;
        }
        if(ic>1){
            cNum = 0;
            // A match hides both cards and adds two to flippedTotal; the end check below compares
            // that count with the number of cards.
            if(tempCards[0].GetComponent<Renderer>().material.mainTexture == tempCards[1].GetComponent<Renderer>().material.mainTexture){
                tempCards[0].GetComponent<Renderer>().enabled = false;
                tempCards[1].GetComponent<Renderer>().enabled = false;
                flippedTotal++;
                flippedTotal++;
            }
            foreach(Renderer c in cards){
                   rots[cNum] = 0;
                   cNum++;
            }    
        }
        
        if(cc>=0) rots[cc] = 180;


        if(flippedTotal>=cards.Length){
            flippedTotal = 0;
            miniGameEnabled = false;
            DoEndGame();
        }
    }

    public virtual void DoEndGame() {
        DoRight();
    }

    public virtual void CheckTimer(){
        // Returns until timeOut seconds have passed since the last hit. After that, CheckCards(-1)
        // runs every frame, which turns two face-up cards back but never turns a card up.
        if(Time.time-timeOut<=timer) return;
        CheckCards(-1);
    }
   
    //we set the positions of all cars from 0 to 180 are flat up, so they appear to be hidden
    public virtual void PrepareCards(){
        // Leaves every target at 0 before the deal in RandomizeCards.
        int cNum = 0;
        foreach(Renderer c in cards){
            rots[cNum] = 0;
            cNum++;
        }  
        RandomizeCards();
    }
}
