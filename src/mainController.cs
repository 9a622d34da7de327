using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the whole story: start press, three combo rounds gated by phase flags, a stone throw per
/// round, then the scripted ending. At most one phase flag is expected true at a time.
/// </summary>
public class mainController : MonoBehaviour {

public bool decendCam;
public GameObject myCam;
public GameObject camEndPos;
private bool canThrowOne;
private bool resetOne;

private bool canStart = true;

private bool stoneOneGoing;
private bool phaseOne = true;

public GameObject boy;
public GameObject skippingStone;

public GameObject constellationOne;
public GameObject constellationTwo;
public GameObject constellationThree;

public GameObject linesOne;
public GameObject linesTwo;
public GameObject linesThree;

public GameObject sirius;

private bool phaseTwo;
private bool phaseThree;
private bool phaseFour;

public GameObject firstLine;
public GameObject secondLine;
public GameObject thirdLine;
public GameObject fourthLine;
public GameObject fifthLine;

public GameObject introLine;
public GameObject boyDogScene;

public bool unlock1;
public bool unlock2;
public bool unlock3;
public bool unlock4;
public bool canUnlock;

public GameObject theEnd;

public GameObject comboImageOne;
public GameObject comboImageTwo;
public GameObject comboImageThree;
public GameObject pressStart;
public GameObject logo;
public GameObject mainTheme;
public GameObject endSong;

/// <summary>
/// When true, Start skips straight to round three and ControlPopup leaves the intro line up.
/// </summary>
public bool testing = true;

public  GameObject OneOne;
public  GameObject OneTwo;
public  GameObject OneThree;
public  GameObject OneFour;

public  GameObject TwoOne;
public  GameObject TwoTwo;
public  GameObject TwoThree;
public  GameObject TwoFour;

public  GameObject ThreeOne;
public  GameObject ThreeTwo;
public  GameObject ThreeThree;
public  GameObject ThreeFour;

// Use this for initialization
void Start () {

constellationOne.SetActive (true);

if(testing){
constellationOne.SetActive (false);
phaseOne = false;
phaseThree = true;

}
linesOne.SetActive (false);

constellationTwo.SetActive(false);
constellationThree.SetActive(false);


}

public void DoIt(){


	


}

// Update is called once per frame
void Update () {
	
// Each round is a four-step chain: a step only counts once the previous unlock flag is set, so
// pressing buttons out of order does nothing, and the first button of a round may be pressed again
// without harm.
if(phaseOne && canUnlock){

if(Input.GetButtonDown("x")){
	unlock1 = true;
	GetComponent<AudioSource>().Play();
	OneOne.SetActive (true);
}
if(unlock1 && Input.GetButtonDown("y")){
	unlock2 = true;
OneTwo.SetActive (true);
GetComponent<AudioSource>().Play();
}
if(unlock2 && Input.GetButtonDown("b")){
	unlock3 = true;
	OneThree.SetActive (true);
GetComponent<AudioSource>().Play();
}
if(unlock3 && Input.GetButtonDown("a")){
	unlock4 = true;
		OneFour.SetActive (true);
GetComponent<AudioSource>().Play();
}

if(unlock4){


// canUnlock goes false first so no further input is read until BackSequence reopens it after the
// throw.
canUnlock = false;
unlock1 = false;
unlock2 = false;
unlock3 = false;
unlock4 = false;


ThrowStone();


}


}
if(phaseTwo && canUnlock){

if(Input.GetButtonDown("a")){
	TwoOne.SetActive (true);
	unlock1 = true;
GetComponent<AudioSource>().Play();
}
if(unlock1 && Input.GetButtonDown("b")){
	TwoTwo.SetActive (true);
	unlock2 = true;
GetComponent<AudioSource>().Play();
}
if(unlock2 && Input.GetButtonDown("x")){
	TwoThree.SetActive (true);
	unlock3 = true;
GetComponent<AudioSource>().Play();
}
if(unlock3 && Input.GetButtonDown("y")){
	TwoFour.SetActive (true);
	unlock4 = true;
GetComponent<AudioSource>().Play();
}

if(unlock4){


canUnlock = false;
unlock1 = false;
unlock2 = false;
unlock3 = false;
unlock4 = false;


ThrowStone();

}


}
if(phaseThree && canUnlock){

if(Input.GetButtonDown("b")){
	ThreeOne.SetActive (true);
	unlock1 = true;
GetComponent<AudioSource>().Play();
}
if(unlock1 && Input.GetButtonDown("y")){
	ThreeTwo.SetActive (true);
	unlock2 = true;
GetComponent<AudioSource>().Play();
}
if(unlock2 && Input.GetButtonDown("x")){
	ThreeThree.SetActive (true);
	unlock3 = true;
GetComponent<AudioSource>().Play();
}
if(unlock3 && Input.GetButtonDown("a")){
	ThreeFour.SetActive (true);
	unlock4 = true;
GetComponent<AudioSource>().Play();
}

if(unlock4){

canUnlock = false;
unlock1 = false;
unlock2 = false;
unlock3 = false;
unlock4 = false;

ThrowStone();
}


}


// These run every frame while the phase is set; SetActive on an already active object has no extra
// effect.
if(phaseTwo){
constellationTwo.SetActive(true);
}


if(phaseThree){
constellationThree.SetActive(true);
}
// canStart is cleared at once so the start trigger and ControlPopup fire only once.
if(canStart){
if(Input.GetButtonDown("a")){

	canStart = false;
myCam.GetComponent<Animator>().SetTrigger("GoDown");
logo.GetComponent<Animator>().SetTrigger("Fade");
pressStart.SetActive(false);
StartCoroutine("ControlPopup");

}

}

}


/// <summary>
/// The phaseTwo check must come before the phaseOne check; in the other order one call would
/// advance from round one straight to round three.
/// </summary>
void GoBackOne(){


	if(phaseTwo){
		phaseTwo = false;
		phaseThree = true;
	}
	
	if(phaseOne){
		phaseOne = false;
		phaseTwo = true;
	}


myCam.GetComponent<Animator>().SetTrigger("GoBack");

boy.GetComponent<Animator>().SetTrigger("Back");
	canThrowOne = true;
	StartCoroutine("BackSequence");
}
IEnumerator BackSequence() {

// The 3 second wait gives the camera and boy time to return before the next combo image shows and
// input reopens.
yield return new WaitForSeconds(3f);



	if(phaseTwo){
comboImageTwo.SetActive(true);
canUnlock = true;
	}
	if(phaseThree){
comboImageThree.SetActive(true);
canUnlock = true;
	}



}

/// <summary>
/// Hides all combo images because the round is not tracked here; only the current one is visible
/// anyway.
/// </summary>
void ThrowStone(){
comboImageOne.SetActive(false);
comboImageTwo.SetActive(false);
comboImageThree.SetActive(false);

stoneOneGoing = true;
StartCoroutine("ThrowStoneSequence");

}

/// <summary>
/// Timing: 2s pickup, 0.3s to release, 2s skip, 2s lines, 4s line shown, 1s before ending, about
/// 11.3s in all.
/// </summary>
IEnumerator ThrowStoneSequence() {
boy.GetComponent<Animator>().SetTrigger("PickupThrow");

yield return new WaitForSeconds(2f);

myCam.GetComponent<Animator>().SetTrigger("ThrowStone");
yield return new WaitForSeconds(0.3f);

if(phaseOne){
skippingStone.GetComponent<Animator>().SetTrigger("SkipOne");

}
if(phaseTwo){
	skippingStone.GetComponent<Animator>().SetTrigger("SkipTwo");

}
if(phaseThree){
	skippingStone.GetComponent<Animator>().SetTrigger("SkipThree");

}
yield return new WaitForSeconds(2f);



if(phaseOne){
linesOne.SetActive(true);

}
if(phaseTwo){
linesTwo.SetActive(true);

}
if(phaseThree){
linesThree.SetActive(true);

}
yield return new WaitForSeconds(2f);


if(phaseOne){
firstLine.SetActive(true);
constellationOne.GetComponent<Animator>().SetTrigger("Rise");

}
if(phaseTwo){
secondLine.SetActive(true);
constellationTwo.GetComponent<Animator>().SetTrigger("Rise");

}
if(phaseThree){
thirdLine.SetActive(true);
constellationThree.GetComponent<Animator>().SetTrigger("Rise");
// Switching to phaseFour here makes the later check skip GoBackOne and run Ending instead.
phaseThree = false;
phaseFour = true;
}
yield return new WaitForSeconds(4f);
firstLine.SetActive(false);
secondLine.SetActive(false);
thirdLine.SetActive(false);

if(!phaseThree && !phaseFour){
GoBackOne();
}

yield return new WaitForSeconds(1f);

if(phaseFour){

Ending();

}




}

IEnumerator ControlPopup(){
introLine.SetActive(true);
if(!testing){
yield return new WaitForSeconds(5f);
introLine.SetActive(false);
}
yield return new WaitForSeconds(0.7f);
canUnlock = true;
comboImageOne.SetActive(true);
canThrowOne = true;

}

void Ending(){
		

StartCoroutine("EndingSequence");




}

IEnumerator EndingSequence(){
// Sets phaseThree false again, so the per-frame reactivation in Update cannot undo the hide below.
phaseThree = false;
myCam.GetComponent<Animator>().SetTrigger("LookSky");
yield return new WaitForSeconds(1.5f);

constellationOne.SetActive (false);

constellationTwo.SetActive(false);
constellationThree.SetActive(false);

yield return new WaitForSeconds(5.5f);
sirius.GetComponent<Animator>().SetTrigger("ComeTogether");

yield return new WaitForSeconds(3f);
fourthLine.SetActive(true);
endSong.GetComponent<AudioSource>().Play();
yield return new WaitForSeconds(4f);
fourthLine.SetActive(false);

myCam.GetComponent<Animator>().SetTrigger("BackToDog");

boyDogScene.SetActive(true);
boy.SetActive(false);

yield return new WaitForSeconds(6f);
fifthLine.SetActive(true);
yield return new WaitForSeconds(4f);
fifthLine.SetActive(false);
yield return new WaitForSeconds(10f);

theEnd.SetActive(true);

}







}
