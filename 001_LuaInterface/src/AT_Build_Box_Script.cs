/*
 * Drives the confirm, cancel and rotate box shown while a building is being placed. When test is 1
 * the building is treated as newly added; any other value treats it as an existing building being
 * moved. Both confirm and cancel go through SceneGameController to send or reset positions, hide
 * the box and reopen the main menu. Rotation and cancel-rotation reach the GridStorage taken from
 * CameraManager through events subscribed in LGAwake. While the box is active, Update shows or
 * hides Confirm and Rotation every frame.
 */
using UnityEngine;

public class AT_Build_Box_Script : LGClass {

	public GameObject Confirm;
	public GameObject Cancel;
	public GameObject Rotation;
	/// <summary>
	/// Mode switch read by confirmClick, cancelClick and Update: 1 means a newly created building,
	/// anything else an existing one.
	/// </summary>
	public int test;
	
	private GridStorage storage;
	public delegate void RotationObjectDelegate();
	/// <summary>
	/// Raised by rotationClick and cancelClick; its handlers are attached only in LGAwake, so both
	/// rely on LGAwake having run.
	/// </summary>
	public event RotationObjectDelegate RotationObject;
	public event RotationObjectDelegate CancelRotation;
	
	public override void LGAwake(){
		UIEventListener.Get(Confirm).onClick = confirmClick;
		UIEventListener.Get(Cancel).onClick = cancelClick;
		UIEventListener.Get(Rotation).onClick = rotationClick;
		
		// Confirm and Rotation start hidden and are shown by Update once placement allows it.
		NGUITools.SetActive(Confirm , false);
		NGUITools.SetActive(Rotation , false);
		
		storage = CameraManager.GetInstance().Storage;
		
		RotationObject += storage.OnRotationObject;
		CancelRotation += storage.OnResetRotation;
	}
	
	private void confirmClick(GameObject target){

		//New building
		if(test == 1){
			SceneGameController.GetInstance().SendMessageUpdateBuildingsPosition();
			// Positions are sent before the create request; the box is then hidden and the menu
			// reopened below.
			bool isSucess = SceneGameController.GetInstance().SendMessageCreateBuilding();
 			NGUITools.SetActive(this.gameObject , false);
		}else{
		//Original Building
		
		
			SceneGameController.GetInstance().ChangeBuildState();
			SceneGameController.GetInstance().SendMessageUpdateBuildingsPosition();
			NGUITools.SetActive(this.gameObject , false);
		}
		// Open The Menu
		StateManager.GetInstance().setState(StateType.OptionOpen , false);
		MainControll.GetInstance().ShowMenu();
	}
	
	private void cancelClick(GameObject target){
		
		
		//New building
		if(test == 1){
			// Cancelling a new building hides the box, removes the new model, leaves build state
			// and restores the other buildings' positions.
			NGUITools.SetActive(this.gameObject , false); 
			AddModel.GetInstance().RemoveNewBuilding();
			SceneGameController.GetInstance().ChangeBuildState();
			SceneGameController.GetInstance().ResetBuildingsPosition();
			
			// Only the new-building path advances the beginners guide on cancel.
			if (BeginnersGuideController.GetInstance() != null && true == BeginnersGuideController.GetInstance().b_isGuide) {
				BeginnersGuideController.GetInstance().NextStep();
			}
		}else{
		//Original Building
		
			SceneGameController.GetInstance().ResetBuildingsPosition();
			SceneGameController.GetInstance().ChangeBuildState();
			NGUITools.SetActive(this.gameObject , false);
		}
		
		// Reset the building rotation
		CancelRotation();

		
		// Open The Menu
		StateManager.GetInstance().setState(StateType.OptionOpen , false);
		MainControll.GetInstance().ShowMenu();
	}
	
	private void rotationClick(GameObject target){
		this.RotationObject();
	}
	
	void Update(){

		if(gameObject.activeSelf == true){
			
			//New building
			if(test == 1){
				if(AddModel.GetInstance().currentOperationObject != null){
					
					// The height of the dragged object decides validity: at y 2.5 Confirm shows,
					// and Rotation too outside the guide; at y 3.0 both hide. With no current
					// object the buttons keep their last state.
					if(AddModel.GetInstance().currentOperationObject.transform.position.y < 3){
						NGUITools.SetActive(Confirm , true);
						
						// Forbidden to rotate in beginner guide
						if (BeginnersGuideController.GetInstance() != null && true == BeginnersGuideController.GetInstance().b_isGuide) {
							NGUITools.SetActive(Rotation , false);
						}else{
							NGUITools.SetActive(Rotation , true);
						}
					}else{
						NGUITools.SetActive(Confirm , false);
						NGUITools.SetActive(Rotation , false);
					}
				}
			}else{
		//Original Building
				NGUITools.SetActive(Confirm , true);
				
				// Forbidden to rotate in beginner guide
				if (BeginnersGuideController.GetInstance() != null && true == BeginnersGuideController.GetInstance().b_isGuide) {
					NGUITools.SetActive(Rotation , false);
				}else{
					NGUITools.SetActive(Rotation , true);
				}
				
			}
		}

	}
	
}
