/*
 * Runs the row of target bars under the arrow. Start places the row near the bottom of the screen,
 * and NewBar shows one to five bars depending on the score. CheckHit and CheckHitSixSigma test an
 * arrow's x position against whichever colour of zone is live. ZoneStart and ZoneMegaStart set the
 * playerZone and playerZoneMega flags, and ZoneEnd clears them; these flags choose the green, blue
 * or purple list for hit tests, CheckAllHit and SetAllActive. In Six Sigma mode the three colour
 * lists are matched by index: a hit at index i turns off all three, and ZoneEnd brings back a
 * green only where the blue or purple at i is still active. DifficultyIncrease stops the current
 * set moving, resizes it through ResizeBars, then calls NewBar.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BarScript : MonoBehaviour {
 	// classes
     public GameScript gameScript;
     /// <summary>
     /// Its arrowGlow is shown by ZoneStart and hidden by ZoneEnd.
     /// </summary>
     public ArrowScript arrowScript;
 
     /// <summary>
     /// Update toggles this bar's alpha while flashing is on. Start also passes its centre x and
     /// half-width to every moving bar.
     /// </summary>
     public SpriteRenderer barRed; // flashing
     /// <summary>
     /// Follows barRed's alpha while flashing, because Update sets both from barRed's current
     /// alpha.
     /// </summary>
     public SpriteRenderer barYellow; // flashing
 
     /// <summary>
     /// Parent objects of the five layouts. NewBar hides all five and then activates exactly one.
     /// </summary>
     public GameObject barSetSingle;
     public GameObject barSetDouble;
     public GameObject barSetTriple;
     public GameObject barSetQuad;
     public GameObject barSetQuint;
     
     // bars
    public List<GameObject> barSingle = new List<GameObject>();
 	/// <summary>
 	/// The separated layouts in NewBar index these lists directly, so barDouble needs at least 2
 	/// entries, barTriple 3, barQuad 4 and barQuint 5.
 	/// </summary>
 	public List<GameObject> barDouble = new List<GameObject>();
    public List<GameObject> barTriple = new List<GameObject>();
    public List<GameObject> barQuad = new List<GameObject>();
    public List<GameObject> barQuint = new List<GameObject>();
 
    /// <summary>
    /// The Six Sigma code uses the same index in all three lists, so they must be equally long.
    /// ZoneStart's index ranges assume 15 entries: index 0 is single, 1-2 double, 3-5 triple, 6-9
    /// quad and 10-14 quint.
    /// </summary>
    public List<BarSpriteScript> barGreens = new List<BarSpriteScript>();
    public List<BarSpriteScript> barBlues = new List<BarSpriteScript>();
    public List<BarSpriteScript> barPurps = new List<BarSpriteScript>();
 
 	/// <summary>
 	/// Seconds between alpha toggles while barRed is flashing.
 	/// </summary>
 	private float barRedFlashTime = 0.1f;
 	private float barRedFlashTimeMax = 0.1f;
     /// <summary>
     /// Every check tests playerZoneMega before playerZone, so purple wins whenever both flags are
     /// true.
     /// </summary>
     private bool playerZone = false;
     private bool playerZoneMega = false;
     private bool barRedFlashing = false;
     
     // Flipping
     private float screenHalfHeight;
     
     // Upgrades
     private int unlock;
     
     // Difficuly    
     public bool modePro = false; // re-roll bar
     public bool modeSixSigma = false; // multi bar

     /// <summary>
     /// Score thresholds for NewBar: four bars become possible at 20, five at 35, separated layouts
     /// at 50 and moving sets at 60.
     /// </summary>
     private float difficultyQuadStart = 20;
     private float difficultyQuintStart = 35;
     private float difficultySeparateStart = 50;
     private float difficultyMoveStart = 60;
     
     /// <summary>
     /// Starting chance that a new set moves. MoveChanceUp raises it by 0.05 after each set that
     /// moves, so 0.25 becomes 0.30.
     /// </summary>
     private float difficultyMoveChance = 0.25f;
     
     /// <summary>
     /// Largest localScale.x per layout, enforced in ResizeBars. The smallest is always 0.05.
     /// </summary>
     private float singleMax = 0.5f;
     private float doubleMax = 0.3f;
     private float tripleMax = 0.2f;
     private float quadMax = 0.17f;
     private float quintMax = 0.15f;
     
     // Extra margin around a bar that still counts as a hit
     private float fudge = 0.05f;
     
     /// <summary>
     /// Zeroing these thresholds makes four- and five-bar sets and separated layouts possible from
     /// the first bar; movement starts at score 20.
     /// </summary>
     public void SetProMode() {
     	modePro = true;
     	difficultyQuadStart = 0;
     	difficultyQuintStart = 0;
     	difficultySeparateStart = 0;
     	difficultyMoveStart = 20; // a little later
     }
     
     /// <summary>
     /// Switches the hit test and the zone transitions to index-matched handling of the three
     /// colour lists.
     /// </summary>
     public void SetSixSigmaMode() {
     	modeSixSigma = true;
     }
     
    void Start () {
    	// process menu - flipping
    	screenHalfHeight = Camera.main.orthographicSize;
	    // The orthographic size is half the view height. A size of 5 puts the row at y = -4.1, and
	    // a size of 3 at y = -2.6.
	    if (screenHalfHeight < 3.5f) {
	   		// small screen - bar sits closer to the bottom edge
	   		transform.position = new Vector3(transform.position.x, -screenHalfHeight + 0.4f, transform.position.z);  
	   	} else {
	   		transform.position = new Vector3(transform.position.x, -screenHalfHeight + 0.9f, transform.position.z);
	   	}
    
    	// make sure no greens are still there
    	ZoneEnd();
    	
    	// Set tap bounds - just bar rect - calcs
		float barRedWidth = (barRed.renderer.bounds.size.x / 2);
		
		// Make sure all bars follow the rules
    	foreach (GameObject barObj in barSingle) {
    		// Each bar in every set gets barRed's centre x and half its world width. A red bar 6
    		// units wide passes 3.
    		barObj.GetComponent<BarObjectScript>().SetMovementRange(barRed.transform.position.x, barRedWidth);
    	}
    	
    	foreach (GameObject barObj in barDouble) {
    		barObj.GetComponent<BarObjectScript>().SetMovementRange(barRed.transform.position.x, barRedWidth);
    	}
    	
    	foreach (GameObject barObj in barTriple) {
    		barObj.GetComponent<BarObjectScript>().SetMovementRange(barRed.transform.position.x, barRedWidth);
    	}
    	
    	foreach (GameObject barObj in barQuad) {
    		barObj.GetComponent<BarObjectScript>().SetMovementRange(barRed.transform.position.x, barRedWidth);
    	}
    	
    	foreach (GameObject barObj in barQuint) {
    		barObj.GetComponent<BarObjectScript>().SetMovementRange(barRed.transform.position.x, barRedWidth);
    	}
    	
    	// Start with no bars activated
		barSetDouble.SetActive(false);
		// The single set keeps its scene state here; the other four stay hidden until NewBar picks
		// one.
		barSetTriple.SetActive(false);
		barSetQuad.SetActive(false);
		barSetQuint.SetActive(false);
		
		// PlayerPrefs.GetInt returns 0 for a missing key, which puts ResizeBars in its lowest
		// unlock tier.
		unlock = PlayerPrefs.GetInt("unlock");
    }
 
    /// <summary>
    /// While flashing, both bars switch between opaque and fully transparent every
    /// barRedFlashTimeMax seconds.
    /// </summary>
    void Update () {
    	if (barRedFlashing) {
    		barRedFlashTime -= Time.deltaTime;
    		if (barRedFlashTime <= 0) {
    			// The yellow bar is set from the red bar's alpha rather than its own, which keeps
    			// the two in step.
    			if (barRed.color.a == 0)  {
    				barRed.color = new Color(1, 1, 1, 1);
    				barYellow.color = new Color(1, 1, 1, 1);
    			} else {
					barRed.color = new Color(1, 1, 1, 0);     
					barYellow.color = new Color(1, 1, 1, 0);          			
    			}
    			
    			// The timer restarts at the full interval, and any overshoot below zero is
    			// dropped.
    			barRedFlashTime = barRedFlashTimeMax;
    		}
    	}
    }
    
    /// <summary>
    /// Only the list for the current zone is scanned. A bar counts when x lies strictly between
    /// centre ± (half its rendered width + fudge). For example, a bar at x = 1.0 and 0.4 wide
    /// accepts 0.75 &lt; x &lt; 1.25. The method returns at the first hit, changes nothing, and
    /// returns false for an empty list or when no bar is active.
    /// </summary>
    public bool CheckHit(Vector3 arrowPosition) {
    	float halfBarWidth;
    	
    	if (playerZoneMega) {
    		// Click Inside
	    	foreach (BarSpriteScript barPurp in barPurps) {
	    		// activeInHierarchy also needs every parent to be active, so bars under a hidden
	    		// set are skipped.
	    		if (barPurp.gameObject.activeInHierarchy) {
					// rendererObject is filled in BarSpriteScript.Start. Renderer bounds are in
					// world space, so any scaling of the bar is included.
					halfBarWidth = (barPurp.rendererObject.bounds.size.x / 2) + fudge;
		    		if ((arrowPosition.x > barPurp.transform.position.x - halfBarWidth)) {
		    			if (arrowPosition.x < (barPurp.transform.position.x + halfBarWidth)) {
		    				// Successfully clicked green zone
		    				return (true);
		    			}
		    		}
		    	}
	    	}  
	    } else if (playerZone) {
    		// Click Inside
	    	foreach (BarSpriteScript barBlue in barBlues) {
	    		if (barBlue.gameObject.activeInHierarchy) {
					halfBarWidth = (barBlue.rendererObject.bounds.size.x / 2) + fudge;
		    		if ((arrowPosition.x > barBlue.transform.position.x - halfBarWidth)) {
		    			if (arrowPosition.x < (barBlue.transform.position.x + halfBarWidth)) {
		    				// Successfully clicked green zone
		    				return (true);
		    			}
		    		}
		    	}
	    	}  
	    } else {
	    	// Click Inside
	    	foreach (BarSpriteScript barGreen in barGreens) {
	    		if (barGreen.gameObject.activeInHierarchy) {
					halfBarWidth = (barGreen.rendererObject.bounds.size.x / 2) + fudge;
		    		if ((arrowPosition.x > barGreen.transform.position.x - halfBarWidth)) {
		    			if (arrowPosition.x < (barGreen.transform.position.x + halfBarWidth)) {
		    				// Successfully clicked green zone
		    				return (true);
		    			}
		    		}
		    	}
	    	}
	    }
    	
    	// Failed
    	return (false);
    }
    
    /// <summary>
    /// Uses the same interval test as CheckHit but does not stop at the first hit. Every active bar
    /// that contains x is handled, and the result is true if any was hit.
    /// </summary>
    public bool CheckHitSixSigma(Vector3 arrowPosition) {
    	// Six Sigma hack - if checking green it'll disable the following blue and purple bars too
    	int barCount = 0;
    	// Collects the result so that every overlapping bar is processed before the method
    	// returns.
    	bool returnValue = false;
    	float halfBarWidth;
    	
    	if (playerZoneMega) {
    		// Click Inside
	    	foreach (BarSpriteScript barPurp in barPurps) {
	    		if (barPurp.gameObject.activeInHierarchy) {
					halfBarWidth = (barPurp.rendererObject.bounds.size.x / 2) + fudge;
		    		if ((arrowPosition.x > barPurp.transform.position.x - halfBarWidth)) {
		    			if (arrowPosition.x < (barPurp.transform.position.x + halfBarWidth)) {
		    				// Successfully clicked green zone
		    				returnValue = true;
		    				
		    				// Six Sigma hack - Turn off the others
		    				barPurps[barCount].gameObject.SetActive(false);
	    					barBlues[barCount].gameObject.SetActive(false);
	    					barGreens[barCount].gameObject.SetActive(false);	    				
		    			}
		    		}
		    	}
		    	
		    	// Counts inactive entries as well, so barCount stays the shared index into all
		    	// three lists.
		    	barCount++;
	    	}  
	    } else if (playerZone) {
    		// Click Inside
	    	foreach (BarSpriteScript barBlue in barBlues) {
	    		if (barBlue.gameObject.activeInHierarchy) {
					halfBarWidth = (barBlue.rendererObject.bounds.size.x / 2) + fudge;
		    		if ((arrowPosition.x > barBlue.transform.position.x - halfBarWidth)) {
		    			if (arrowPosition.x < (barBlue.transform.position.x + halfBarWidth)) {
		    				// Successfully clicked green zone
		    				returnValue = true;
		    				
		    				// Six Sigma hack - Turn off the others
		    				barPurps[barCount].gameObject.SetActive(false);
	    					barBlues[barCount].gameObject.SetActive(false);
	    					barGreens[barCount].gameObject.SetActive(false);	    				
		    			}
		    		}
		    	}
		    	
		    	barCount++;
	    	}  
	    } else {
	    	// Click Inside
	    	foreach (BarSpriteScript barGreen in barGreens) {
	    		if (barGreen.gameObject.activeInHierarchy) {
					halfBarWidth = (barGreen.rendererObject.bounds.size.x / 2) + fudge;
		    		if ((arrowPosition.x > barGreen.transform.position.x - halfBarWidth)) {
		    			if (arrowPosition.x < (barGreen.transform.position.x + halfBarWidth)) {
		    				// Successfully clicked green zone
		    				returnValue = true;

		    				// Six Sigma hack - Turn off the others
		    				barPurps[barCount].gameObject.SetActive(false);
	    					barBlues[barCount].gameObject.SetActive(false);
	    					barGreens[barCount].gameObject.SetActive(false);
		    			}
		    		}
		    	}
		    	
		    	barCount++;
	    	}
	    }
	    
	    return (returnValue);
    }
    
    /// <summary>
    /// True when no bar in the current zone list is active; an empty list also gives true. In Six
    /// Sigma mode this happens once every bar has been hit and switched off.
    /// </summary>
    public bool CheckAllHit() {
    	// Check if all the bars were perfect clicked, i.e. there's none left
    	if (playerZoneMega) {
	    	foreach (BarSpriteScript barPurp in barPurps) {
	    		if (barPurp.gameObject.activeInHierarchy) {
	    			return (false);
	    		}
	    	}
    	} else if (playerZone) {
	    	foreach (BarSpriteScript barBlue in barBlues) {
	    		if (barBlue.gameObject.activeInHierarchy) {
	    			return (false);
	    		}
	    	}
    	} else {
	    	foreach (BarSpriteScript barGreen in barGreens) {
	    		if (barGreen.gameObject.activeInHierarchy) {
	    			return (false);
	    		}
	    	}
	    }
    	
    	return (true);
    }
    
    /// <summary>
    /// Re-enables every bar of the current zone colour, including those hit in CheckHitSixSigma.
    /// </summary>
    public void SetAllActive() {
    	if (playerZoneMega) {
	    	foreach (BarSpriteScript barPurp in barPurps) {
    			barPurp.gameObject.SetActive(true);	
	    	}
    	} else if (playerZone) {
	    	foreach (BarSpriteScript barBlue in barBlues) {
    			barBlue.gameObject.SetActive(true);	
	    	}
    	} else {
	    	foreach (BarSpriteScript barGreen in barGreens) {
    			barGreen.gameObject.SetActive(true);	
	    	}
	    }
    }
 
    /// <summary>
    /// barMode is the set on screen. It stops that set moving and shrinks it by 0.015, or grows it
    /// with 25% chance, or scales the step when sceneChange is set. It then returns the bar count
    /// chosen by NewBar. A barMode outside 1-5 goes straight to NewBar.
    /// </summary>
    public int DifficultyIncrease(int barMode, bool sceneChange) {
     	// Stop all the bar objects moving
     	if (barMode == 1) {
    		foreach (GameObject barObj in barSingle) {
    			barObj.GetComponent<BarObjectScript>().StopMove();
    		}
    		
    		ResizeBars(barMode, barSingle, sceneChange, true, -0.015f);
    	} else if (barMode == 2) {
    		foreach (GameObject barObj in barDouble) {
    			barObj.GetComponent<BarObjectScript>().StopMove();
    		}
    		
    		ResizeBars(barMode, barDouble, sceneChange, true, -0.015f);
    	} else if (barMode == 3) {
    		foreach (GameObject barObj in barTriple) {
    			barObj.GetComponent<BarObjectScript>().StopMove();
    		}
    		
    		ResizeBars(barMode, barTriple, sceneChange, true, -0.015f);
    	} else if (barMode == 4) {
    		foreach (GameObject barObj in barQuad) {
    			barObj.GetComponent<BarObjectScript>().StopMove();
    		}
    		
    		ResizeBars(barMode, barQuad, sceneChange, true, -0.015f);
    	} else if (barMode == 5) {
    		foreach (GameObject barObj in barQuint) {
    			barObj.GetComponent<BarObjectScript>().StopMove();
    		}
    		
    		ResizeBars(barMode, barQuint, sceneChange, true, -0.015f);
    	}
    	
    	// The caller gets the new mode from this return value.
    	return (NewBar(barMode));
    }
 
 	/// <summary>
 	/// Hides every set, picks how many bars to show, lays them out, and sometimes starts them
 	/// moving. Assigning barMode at the end of each branch changes only the local copy, because the
 	/// parameter is passed by value.
 	/// </summary>
 	public int NewBar(int barMode) {
 		barSetSingle.SetActive(false);
    	barSetDouble.SetActive(false);
		barSetTriple.SetActive(false);
		barSetQuad.SetActive(false);
		barSetQuint.SetActive(false);
 		
 		int barAmount = 0;
 		
 		// Check difficulty - determines how many bars we can get
    	if (gameScript.ScoreGet() >= difficultyQuintStart) {
    		// The integer Random.Range excludes its upper bound. From score 35 this gives 1-5
    		// bars, from 20 gives 1-4, and below 20 gives 1-3.
    		barAmount = UnityEngine.Random.Range(1, 6);
    	} else if (gameScript.ScoreGet() >= difficultyQuadStart) {
    		barAmount = UnityEngine.Random.Range(1, 5);
    	} else {
    		barAmount = UnityEngine.Random.Range(1, 4);
    	}
    	
    	if (barAmount == 1) {
    		// Single
    		
    		// Reset X position - single ones are a tad special
    		foreach (GameObject barObj in barSingle) {
	    		// Every single bar gets its own random x in [-1.6, 1.6]. The float Random.Range
	    		// includes both ends.
	    		barObj.transform.position = new Vector3(UnityEngine.Random.Range(-1.6f, 1.6f), barObj.transform.position.y, barObj.transform.position.z);
	    	}
	    	
    		barSetSingle.SetActive(true);
    		
    		// Move barSet?
    		if ((gameScript.ScoreGet() >= difficultyMoveStart) && (UnityEngine.Random.value <= difficultyMoveChance)) {
    			MoveChanceUp();
    			foreach (GameObject barObj in barSingle) {
		    		barObj.GetComponent<BarObjectScript>().StartMove();
		    	}
    		}
    		
    		barMode = 1;
    	} else if (barAmount == 2) {
    		// Double
    		if (gameScript.ScoreGet() >= difficultySeparateStart) {
    			// The separated layout places each bar in its own x range. Here the ranges are
    			// [-2.4, -0.8] and [0.8, 2.4], so the two centres are at least 1.6 apart.
    			barDouble[0].transform.position = new Vector3((UnityEngine.Random.Range(-2.4f, -0.8f)), barDouble[0].transform.position.y, barDouble[0].transform.position.z);
    			barDouble[1].transform.position = new Vector3((UnityEngine.Random.Range(0.8f, 2.4f)), barDouble[1].transform.position.y, barDouble[1].transform.position.z);
    		} else {
    			// Otherwise the whole set shifts as one, which keeps the spacing between its bars.
    			barSetDouble.transform.position = new Vector3((UnityEngine.Random.Range(-0.9f, 0.9f)), barSetDouble.transform.position.y, barSetDouble.transform.position.z);
    		}
    		
    		barSetDouble.SetActive(true);
    		
    		// Move barSet?
    		if ((gameScript.ScoreGet() >= difficultyMoveStart) && (UnityEngine.Random.value <= difficultyMoveChance)) {
    			MoveChanceUp();
    			foreach (GameObject barObj in barDouble) {
		    		barObj.GetComponent<BarObjectScript>().StartMove();
		    	}
    		}
    		
    		barMode = 2;
    	} else if (barAmount == 3) {
    		// Triple
    		if (gameScript.ScoreGet() >= difficultySeparateStart) {
    			// Three ranges with gaps of at least 1.0 between them: left, centre and right.
    			barTriple[0].transform.position = new Vector3((UnityEngine.Random.Range(-2.7f, -1.4f)), barTriple[0].transform.position.y, barTriple[0].transform.position.z);
    			barTriple[1].transform.position = new Vector3((UnityEngine.Random.Range(-0.4f, 0.4f)), barTriple[1].transform.position.y, barTriple[1].transform.position.z);
    			barTriple[2].transform.position = new Vector3((UnityEngine.Random.Range(1.4f, 2.7f)), barTriple[2].transform.position.y, barTriple[2].transform.position.z);
    		} else {
    			barSetTriple.transform.position = new Vector3((UnityEngine.Random.Range(-0.95f, 0.95f)), barSetTriple.transform.position.y, barSetTriple.transform.position.z);
    		}
    		
    		barSetTriple.SetActive(true);
    		
    		// Move barSet?
    		if ((gameScript.ScoreGet() >= difficultyMoveStart) && (UnityEngine.Random.value <= difficultyMoveChance)) {
    			MoveChanceUp();
    			foreach (GameObject barObj in barTriple) {
		    		barObj.GetComponent<BarObjectScript>().StartMove();
		    	}
    		}
    		
    		barMode = 3;
    	} else if (barAmount == 4) {
    		// Quad
    		if (gameScript.ScoreGet() >= difficultySeparateStart) {
    			// Outer bars sit in ranges 1.8 to 2.8 from the centre and inner bars 0.4 to 1 from
    			// it.
    			barQuad[0].transform.position = new Vector3((UnityEngine.Random.Range(-2.8f, -1.8f)), barQuad[0].transform.position.y, barQuad[0].transform.position.z);
    			barQuad[1].transform.position = new Vector3((UnityEngine.Random.Range(-0.4f, -1f)), barQuad[1].transform.position.y, barQuad[1].transform.position.z);
    			barQuad[2].transform.position = new Vector3((UnityEngine.Random.Range(0.4f, 1f)), barQuad[2].transform.position.y, barQuad[2].transform.position.z);
    			barQuad[3].transform.position = new Vector3((UnityEngine.Random.Range(1.8f, 2.8f)), barQuad[3].transform.position.y, barQuad[3].transform.position.z);
    		} else {
    			barSetQuad.transform.position = new Vector3((UnityEngine.Random.Range(-0.8f, 0.8f)), barSetQuad.transform.position.y, barSetQuad.transform.position.z);
    		}
    		
    		barSetQuad.SetActive(true);
    		
    		// Move barSet?
    		if ((gameScript.ScoreGet() >= difficultyMoveStart) && (UnityEngine.Random.value <= difficultyMoveChance)) {
    			MoveChanceUp();
    			foreach (GameObject barObj in barQuad) {
		    		barObj.GetComponent<BarObjectScript>().StartMove();
		    	}
    		}
    		
    		barMode = 4;
    	} else if (barAmount == 5) {
    		// Quint
    		if (gameScript.ScoreGet() >= difficultySeparateStart) {
    			// Five ranges that shrink towards the centre, so the bars cannot overlap in centre
    			// position.
    			barQuint[0].transform.position = new Vector3((UnityEngine.Random.Range(-2.9f, -2.1f)), barQuint[0].transform.position.y, barQuint[0].transform.position.z);
    			barQuint[1].transform.position = new Vector3((UnityEngine.Random.Range(-1.45f, -0.9f)), barQuint[1].transform.position.y, barQuint[1].transform.position.z);
    			barQuint[2].transform.position = new Vector3((UnityEngine.Random.Range(-0.23f, 0.23f)), barQuint[2].transform.position.y, barQuint[2].transform.position.z);
    			barQuint[3].transform.position = new Vector3((UnityEngine.Random.Range(0.9f, 1.45f)), barQuint[3].transform.position.y, barQuint[3].transform.position.z);
    			barQuint[4].transform.position = new Vector3((UnityEngine.Random.Range(2.1f, 2.9f)), barQuint[4].transform.position.y, barQuint[4].transform.position.z);
    		} else {
    			barSetQuint.transform.position = new Vector3((UnityEngine.Random.Range(-0.5f, 0.5f)), barSetQuint.transform.position.y, barSetQuint.transform.position.z);
    		}
    		
    		barSetQuint.SetActive(true);
    		
    		// Move barSet?
    		if ((gameScript.ScoreGet() >= difficultyMoveStart) && (UnityEngine.Random.value <= difficultyMoveChance)) {
    			MoveChanceUp();
    			foreach (GameObject barObj in barQuint) {
		    		barObj.GetComponent<BarObjectScript>().StartMove();
		    	}
    		}
    		
    		barMode = 5;
    	}
    	
    	// The count is 1-5 and matches the mode value used by the other methods.
    	return (barAmount);
    }
    
    /// <summary>
    /// Adds 0.05 each time; after about fifteen raises from 0.25, every qualifying set moves.
    /// </summary>
    private void MoveChanceUp() {
    	// Chance of the bar moving increases
    	difficultyMoveChance += 0.05f; // increase % chance of it moving
    }
    
    /// <summary>
    /// Adds amount to localScale.x of every bar in the list, then clamps the result to [0.05, the
    /// layout's max].
    /// </summary>
    public void ResizeBars(int barMode, List<GameObject> bars, bool sceneChange, bool diffIncrease, float amount) {
    	// Scene Changing - Hax
    	if (sceneChange) {
    		// On a scene change the step grows with a lower unlock tier. Below 3 it is doubled,
    		// below 7 it is ×1.75, below 12 it is ×1.5, and otherwise ×1.25. For example, -0.015
    		// with unlock 0 becomes -0.03.
    		if (unlock < 3) {
    			amount *= 2;
    		} else if (unlock < 7) {
    			amount *= 1.75f;
    		} else if (unlock < 12) {
    			amount *= 1.5f;
    		} else {
    			amount *= 1.25f;
    		}
    	} else if ((diffIncrease) && (UnityEngine.Random.value <= 0.25f)) {
    		// Sometimes the bars grow instead
    		amount *= -1;
    	}
    	
    	// Used when barMode is outside 1-5.
    	float max = 0.5f;
    	
    	switch (barMode) {
    	case 1:
    		max = singleMax;
    		break;
    	case 2:
    		max = doubleMax;
    		break;
    	case 3:
    		max = tripleMax;
    		break;
    	case 4:
    		max = quadMax;
    		break;
    	case 5:
    		max = quintMax;
    		break;
    	}
    	// increase/decrease size here
    	foreach (GameObject barObj in bars) {
	    	// A triple bar at 0.19 growing by 0.015 reaches 0.205, and the clamp below brings it
	    	// back to tripleMax, 0.2.
	    	barObj.transform.localScale = new Vector3(barObj.transform.localScale.x + amount, barObj.transform.localScale.y, barObj.transform.localScale.z);
	    	// Min and max size for bars
	    	if (barObj.transform.localScale.x < 0.05f) {
	    		barObj.transform.localScale = new Vector3(0.05f, barObj.transform.localScale.y, barObj.transform.localScale.z);
	    	} else if (barObj.transform.localScale.x > max) {
	    		barObj.transform.localScale = new Vector3(max, barObj.transform.localScale.y, barObj.transform.localScale.z);
	    	}
		}
    }
    
    /// <summary>
    /// Mirrors the row through the origin on every call, whatever flip is, so two calls restore the
    /// position. The scale is set absolutely from the flag.
    /// </summary>
    public void HUDFlip(bool flip) {
    	transform.position = new Vector3(transform.position.x * -1, transform.position.y * -1, transform.position.z);
    	if (flip) {
	    	transform.localScale = new Vector3(1, -1, 1);  
	    } else {
	    	transform.localScale = new Vector3(1, 1, 1);
	    }  
    }
    
    /// <summary>
    /// Grows all five sets by 0.05, each clamped to its own max; a single bar at 0.48 stops at 0.5.
    /// </summary>
    public void SizeUp(int barMode) {
    	// increase size of bar
    	ResizeBars(1, barSingle, false, false, 0.05f);
    	ResizeBars(2, barDouble, false, false, 0.05f);
    	ResizeBars(3, barTriple, false, false, 0.05f);
    	ResizeBars(4, barQuad, false, false, 0.05f);
    	ResizeBars(5, barQuint, false, false, 0.05f);
    }
    
    /// <summary>
    /// Shrinks all five sets by 0.05, with 0.05 as the floor.
    /// </summary>
    public void SizeDown(int barMode) {
    	// decrease size of bar
    	ResizeBars(1, barSingle, false, false, -0.05f);
    	ResizeBars(2, barDouble, false, false, -0.05f);
    	ResizeBars(3, barTriple, false, false, -0.05f);
    	ResizeBars(4, barQuad, false, false, -0.05f);
    	ResizeBars(5, barQuint, false, false, -0.05f);
    }
    
    /// <summary>
    /// Moves into the blue stage. It shows the arrow glow and enables blues, then hides greens and
    /// purples.
    /// </summary>
    public void ZoneStart(int barMode, bool playerCarrying) {
    	// isGlowing
        arrowScript.arrowGlow.gameObject.SetActive(true);
    
    	// Add Blue zones
    	if (modeSixSigma && playerCarrying) {
    		// In Six Sigma mode while carrying, a blue inside the current set's index range
    		// appears only if its green was not hit. Blues outside that range are enabled without
    		// a check.
    		int barCount = 0;
    		foreach (BarSpriteScript barGreen in barGreens) {
    			// Six Sigma hack - Single doesn't have any extra bars, so it messes up the hack, the hack being to match the greens to a blue in the same 'position'
    			if (((barMode == 1) && (barCount == 0)) || 
    				((barMode == 2) && (barCount >= 1) && (barCount <= 2)) ||
    				((barMode == 3) && (barCount >= 3) && (barCount <= 5)) ||
    				((barMode == 4) && (barCount >= 6) && (barCount <= 9)) ||
    				((barMode == 5) && (barCount >= 10) && (barCount <= 14))) {
    				// Only activate if the green was active - 'hit'
    				if (barGreen.gameObject.activeInHierarchy) {
    					// Uses the green's index, so barBlues must line up with barGreens.
    					barBlues[barCount].gameObject.SetActive(true);
					}
    			} else {
    				// Default action - hack
    				barBlues[barCount].gameObject.SetActive(true);
    			}
    			
    			barCount++;
    		}
    	} else {
	    	// Original execution - Enabled all of the zones - except greens disabled after
	    	foreach (BarSpriteScript barBlue in barBlues) {
	    		barBlue.gameObject.SetActive(true);	
	    	}
	    }
	    
    	// Greens are cleared only after the loop above has read their state; reversing the order
    	// would hide every blue in the current set.
    	foreach (BarSpriteScript barGreen in barGreens) {
    		barGreen.gameObject.SetActive(false);	
    	}
    	foreach (BarSpriteScript barPurp in barPurps) {
    		barPurp.gameObject.SetActive(false);	
    	}

    	// playerZoneMega is not cleared here, so a purple stage already running keeps priority in
    	// the hit tests.
    	playerZone = true;
    }
    
    /// <summary>
    /// Moves into the purple stage in the same way, with blues taking the role that greens have in
    /// ZoneStart.
    /// </summary>
    public void ZoneMegaStart(int barMode, bool playerCarrying) {
    	// Add Purple zones
    	if (modeSixSigma && playerCarrying) {
    		int barCount = 0;
    		foreach (BarSpriteScript barBlue in barBlues) {
    			// Six Sigma hack - Single doesn't have any extra bars, so it messes up the hack, the hack being to match the blues to a purple in the same 'position'
    			if (((barMode == 1) && (barCount == 0)) || 
    				((barMode == 2) && (barCount >= 1) && (barCount <= 2)) ||
    				((barMode == 3) && (barCount >= 3) && (barCount <= 5)) ||
    				((barMode == 4) && (barCount >= 6) && (barCount <= 9)) ||
    				((barMode == 5) && (barCount >= 10) && (barCount <= 14))) {
    				// Only activate if the blue was active - 'hit'
    				if (barBlue.gameObject.activeInHierarchy) {
    					// The blue's index selects the purple, so barPurps must line up with
    					// barBlues.
    					barPurps[barCount].gameObject.SetActive(true);
					}
    			} else {
    				// Default action - hack
    				barPurps[barCount].gameObject.SetActive(true);
    			}
    			
    			barCount++;
    		}
    	} else {
	    	// Original execution - Enabled all of the zones
	    	foreach (BarSpriteScript barPurp in barPurps) {
	    		barPurp.gameObject.SetActive(true);	
	    	}
	    }
    	
    	// Greens and blues are hidden after their state has been read.
    	foreach (BarSpriteScript barGreen in barGreens) {
    		barGreen.gameObject.SetActive(false);	
    	}
    	foreach (BarSpriteScript barBlue in barBlues) {
    		barBlue.gameObject.SetActive(false);	
    	}
    	
    	// playerZone can stay true; ZoneEnd clears both flags.
    	playerZoneMega = true;
    }
    
    /// <summary>
    /// Returns to the green stage: hides the glow, restores greens, hides blues and purples, and
    /// clears both flags. Start also calls it, and then in Six Sigma mode with no flag set the
    /// greens are left as they are.
    /// </summary>
    public void ZoneEnd() {
    	arrowScript.arrowGlow.gameObject.SetActive(false);
    	
    	if (modeSixSigma) {
    		int barCount = 0;
    		// Purple is checked first, matching the priority in the hit tests.
    		if (playerZoneMega) {
    			// Add any leftover Six Sigma purps to greens
    			foreach (BarSpriteScript barPurp in barPurps) {
    				if (barPurp.gameObject.activeInHierarchy) {
    					// A still-active purple marks a position that was not hit, so its green
    					// comes back. Positions already hit stay empty.
    					barGreens[barCount].gameObject.SetActive(true);
    				}
    				
    				barCount++;
    			}
    		} else if (playerZone) {
    			// Add any leftover Six Sigma blues to greens
    			foreach (BarSpriteScript barBlue in barBlues) {
    				if (barBlue.gameObject.activeInHierarchy) {
    					barGreens[barCount].gameObject.SetActive(true);
    				}
    				
    				barCount++;
    			}
    		}
    	} else {
    		// Normal execute
	    	foreach (BarSpriteScript barGreen in barGreens) {
	    		barGreen.gameObject.SetActive(true);	
	    	}  	
    	}

    	// Blues and purples are hidden only after the loops above have read them.
    	foreach (BarSpriteScript barBlue in barBlues) {
    		barBlue.gameObject.SetActive(false);	
    	}
    	foreach (BarSpriteScript barPurp in barPurps) {
    		barPurp.gameObject.SetActive(false);	
    	}

    	playerZone = false;
    	playerZoneMega = false;
    }
    
    /// <summary>
    /// The red bar is hidden by alpha (Color.clear) rather than deactivated, while the yellow bar
    /// is shown.
    /// </summary>
    public void MulliganStart() {
    	// Player isn't clicking a bar, its a Mulligan
    	barRed.color = Color.clear;
    	barYellow.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Undoes MulliganStart with opaque white.
    /// </summary>
    public void MulliganEnd() {
    	barYellow.gameObject.SetActive(false);
    	barRed.color = new Color(1, 1, 1, 1);
    }
    
    /// <summary>
    /// Both bars are made opaque first, so flashing starts visible and stopping leaves them
    /// visible. The timer is not reset, so the first toggle can come sooner than 0.1 seconds.
    /// </summary>
    public void BarRedFlash(bool flashing) {
    	barRed.color = new Color(1, 1, 1, 1);
    	barYellow.color = new Color(1, 1, 1, 1);
    	barRedFlashing = flashing;
    }
    
    /// <summary>
    /// Sets alpha to 0.6, or 1 by default, on every child renderer tagged BarSprite in all three
    /// colour lists. Passing true includes inactive children.
    /// </summary>
    public void SetTransparent(bool transparent = false) {
    	Color barColor = new Color(1, 1, 1, 1);
    	
    	if (transparent) {
    		barColor = new Color(1, 1, 1, 0.6f);
    	}
    	
    	foreach (BarSpriteScript barObj in barGreens) {
    		SpriteRenderer[] spriteObj = barObj.gameObject.GetComponentsInChildren<SpriteRenderer>(true);		
	    	foreach (SpriteRenderer spr in spriteObj) {       
				if (spr.gameObject.tag == "BarSprite") {     
	            	spr.color = barColor;
	       		}
	       	}
    	}
    	
    	foreach (BarSpriteScript barObj in barBlues) {
    		SpriteRenderer[] spriteObj = barObj.gameObject.GetComponentsInChildren<SpriteRenderer>(true);		
	    	foreach (SpriteRenderer spr in spriteObj) {       
				if (spr.gameObject.tag == "BarSprite") {     
	            	spr.color = barColor;
	       		}
	       	}
    	}
    	
    	foreach (BarSpriteScript barObj in barPurps) {
    		SpriteRenderer[] spriteObj = barObj.gameObject.GetComponentsInChildren<SpriteRenderer>(true);		
	    	foreach (SpriteRenderer spr in spriteObj) {       
				if (spr.gameObject.tag == "BarSprite") {     
	            	spr.color = barColor;
	       		}
	       	}
    	}
    }
    
    /// <summary>
    /// Calls PauseMove on each bar of the given set; any other barMode does nothing.
    /// </summary>
    public void PauseBars(int barMode) {
    	if (barMode == 1) {
    		foreach (GameObject barObj in barSingle) {
    			barObj.GetComponent<BarObjectScript>().PauseMove();
    		}
    	} else if (barMode == 2) {
    		foreach (GameObject barObj in barDouble) {
    			barObj.GetComponent<BarObjectScript>().PauseMove();
    		}
    	} else if (barMode == 3) {
    		foreach (GameObject barObj in barTriple) {
    			barObj.GetComponent<BarObjectScript>().PauseMove();
    		}
    	} else if (barMode == 4) {
    		foreach (GameObject barObj in barQuad) {
    			barObj.GetComponent<BarObjectScript>().PauseMove();
    		}
    	} else if (barMode == 5) {
    	 	foreach (GameObject barObj in barQuint) {
    			barObj.GetComponent<BarObjectScript>().PauseMove();
    		}
    	}
    }
}
