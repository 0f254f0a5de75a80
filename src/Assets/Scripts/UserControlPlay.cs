/*
 * Turns pointer and keyboard input into character movement and enemy targeting during play. Each
 * frame, Update gates on pause and on network ownership, then calls UpdateTouch. UpdateTouch lets
 * the first press on the left half of the screen take an on-screen joystick, tracks that pointer
 * while it is held, and writes a speed to every locally controlled character; held WASD keys
 * replace the joystick value. If that press was not used by the joystick, ProcessSelectEnemy
 * raycasts from the pointer and hands the nearest enemy to SelectEnemy, which sets the target and
 * attaches an aim effect. The per-pointer arrays and m_OnHoldIndex carry the joystick state
 * between frames.
 */
using UnityEngine;
using System;
using DataTable;

public class UserControlPlay : MonoBehaviour {
	public GUISkin m_GuiSkin;
	public Material MOVE_MATERIAL;
	public Material FRIEND_MATERIAL;
	public Material ENEMY_MATERIAL;
	public GameObject ENEMY_SELECT_PERFAB;
	public GameObject FRIEND_SELECT_PERFAB;

	/// <summary>
	/// There is one slot for each pointer index (0 and 1), matching the two pointers polled through
	/// GameInput. INVALID_POS marks an unused slot.
	/// </summary>
	private Vector2 [] basePoints = {INVALID_POS, INVALID_POS};
	private Vector2 [] currentPoints = {INVALID_POS, INVALID_POS};

    /// <summary>
    /// Holds the pointer index that currently drives the joystick, or -1 when none does. Only one
    /// pointer can hold it at a time.
    /// </summary>
    private int m_OnHoldIndex = -1;
	
	public static int MAX_SKILL_SIZE = 3;
	private static Vector2 INVALID_POS = new Vector2(-1,-1);

	public static int m_SelectIndex = -1;

	public static bool IsSomeThingOpertion = false;

	public static float TouchCheckDistance = 15f;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While the game is paused, input is ignored unless a tutorial is active.
		if (!(TutorialManager.Active && TutorialManager.Active.IsActive()) && LevelInfo.GAME_PAUSE)
			return;

		// 处理控制角色
		if (LevelInfo.Active && LevelInfo.Active.m_currentCharObjects.Count > 0)
		{
			bool IsValidPlayer = false;

			// In a network game, enemy selection is allowed only if some character in the list is
			// owned by this client. Offline it is always allowed.
			if (Global.IsNetWork)
			{
				for (int index = 0; index < LevelInfo.Active.m_currentCharObjects.Count; ++index)
				{
					if (LevelInfo.Active.m_currentCharObjects[index] && LevelInfo.Active.m_currentCharObjects[index].networkView.isMine)
					{
						IsValidPlayer = true;
						break;
					}
				}
			}

			bool IsCheckSelectEnmey = true;

			// UpdateTouch clears the flag when a mobile touch was taken by the joystick, so the
			// same press does not also select an enemy.
			UpdateTouch(ref IsCheckSelectEnmey);
			if (IsCheckSelectEnmey)
			{
				if (Global.IsNetWork)
				{
					if (IsValidPlayer)
                        ProcessSelectEnemy();
				}
				else
				{
					ProcessSelectEnemy();
				}
			}
		}
	}


	void UpdateTouch(ref bool IsCheckSelectEnmey)
	{
		if (UIGameManager.Active == null || !UIGameManager.Active.IsJoystickEnabled())
			return;

		Vector2 m_moveVector = Vector2.zero;
		for (int i = 0; i < 2; ++i) 
		{	
			if(GameInput.OnPressed(i))
			{
                if (UIManager.instance.DidAnyPointerHitUI())
                    continue;

				// Only a press on the left half of the screen can take the joystick, and only
				// while no other pointer holds it.
				if (GameInput.GetMousePoint(i).x < Screen.width/2 && m_OnHoldIndex == -1)
				{
					// On mobile, the joystick background jumps to the touch point, except during
					// the select-enemy tutorial, where the touch is left for targeting.
					if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
					{
						if (TutorialManager.Active && UIGameManager.Active && LevelInfo.Active && 
						TutorialManager.Active.GetActiveType() == TutorialManager.TutorialIndex.Tutorial_SelectEnemy)
						{

						}
						else 
						{
							UIGameManager.Active.ChangeJoyStickBGPos(GameInput.GetMousePoint(i));
							UIGameManager.Active.ChangeJoyStickPos(GameInput.GetMousePoint(i));

							IsCheckSelectEnmey = false;
						}	
                    } 

                    // The press anchors the joystick only if it lies within twice the joystick
                    // radius of the background. Otherwise basePoints stays invalid and the hold
                    // moves nothing.
                    if (Vector2.Distance(GameInput.GetMousePoint(i), UIGameManager.Active.GetJoyStickBGPos()) <= UIGameManager.Active.GetMaxJoyStickOffset() * 2)
                    {
						basePoints[i] = UIGameManager.Active.GetJoyStickBGPos();
                        UIGameManager.Active.ChangeJoyStickPos(GameInput.GetMousePoint(i) - UIGameManager.Active.GetJoyStickBGPos());
                    }

					m_OnHoldIndex = i;
				}
			}
		}
		
		for (int i = 0; i < 2; ++i)
		{
			if (i == m_OnHoldIndex && GameInput.OnHeld(i)) 
			{
				currentPoints[i] = GameInput.GetMousePoint(i);
				
				// The anchor must also lie on the left half of the screen.
				if(basePoints[i] != INVALID_POS && currentPoints[i] != INVALID_POS && basePoints[i].x < Screen.width/2)
				{
					Vector2 diff = currentPoints[i] - basePoints[i];
					float joyStickRadiusLength = UIGameManager.Active.GetMaxJoyStickOffset();

					Vector2 normalDiff = diff.normalized;
					float diffSqrMagnitude = diff.sqrMagnitude;

                    // Maps the drag to a move vector, with r as the joystick radius. For example,
                    // with r = 100, a drag of 150 clamps the knob to the rim and moves at full
                    // unit length. A drag of 30 (no more than r/2) moves at a fixed 0.5. A drag of
                    // 80 gives diff/r, a length of 0.8.
                    if (diffSqrMagnitude > joyStickRadiusLength * joyStickRadiusLength)
                    {
						UIGameManager.Active.ChangeJoyStickPos(normalDiff * joyStickRadiusLength);
						m_moveVector = normalDiff;
					} 
                    else 
                    {
                        UIGameManager.Active.ChangeJoyStickPos(GameInput.GetMousePoint(i) - UIGameManager.Active.GetJoyStickBGPos());
						if (diffSqrMagnitude <= joyStickRadiusLength * 0.5f * (joyStickRadiusLength * 0.5f))
                        {
							m_moveVector = normalDiff * 0.5f;
						} 
                        else 
                        {
                            m_moveVector = diff / joyStickRadiusLength;
                        }
                    }
				}
			}
		}
		
		for (int i = 0; i < 2; ++i)
		{
			if (i == m_OnHoldIndex && GameInput.OnReleased(i)) 
			{
                // A release over UI is ignored here; the hold is then cleared by the check below.
                if (UIManager.instance.DidAnyPointerHitUI())
                    continue;

				basePoints[i] = INVALID_POS;
				currentPoints[i] = INVALID_POS;
				
				UIGameManager.Active.ResetJoyStick();
				m_OnHoldIndex = -1;
			}
		}
		
		// Gives up the hold when the owning pointer is no longer down, so a lost or skipped
		// release does not leave the joystick owned.
		if(m_OnHoldIndex != -1)
		{
			for (int i = 0; i < 2; ++i)
			{
				if (i == m_OnHoldIndex && !GameInput.OnHeld(i) && !GameInput.OnPressed(i) && !GameInput.OnPressed(i)) 
                {
					m_OnHoldIndex = -1;
				}
			}
		}
		
		if (LevelInfo.Active && LevelInfo.Active.m_currentCharObjects.Count > 0)
		{
			// The joystick value is copied before the loop, because m_moveVector is reused for
			// keys inside it and every character must get the same joystick value.
			Vector2 joystickVector = m_moveVector;
			for (int index = 0; index < LevelInfo.Active.m_currentCharObjects.Count; ++index)
			{
				if (!LevelInfo.Active.m_currentCharObjects[index])
					continue;

				CharacterAi aiController = LevelInfo.Active.m_currentCharObjects[index].GetComponent<CharacterAi>();
				Actor actor = LevelInfo.Active.m_currentCharObjects[index].GetComponent<Actor>();

				if (Global.IsNetWork && (actor.networkView == null || actor.networkView.isMine == false))
					continue;
				
				// joystick && WSAD
				if (aiController && actor)
				{
					// Speed is the direction times frame time times the MOVE_SPEED attribute.
					aiController.m_speed = joystickVector * Time.deltaTime * actor.GetActorAttr(Attribute.AttributeEnum.MOVE_SPEED);
					if (joystickVector != Vector2.zero && TutorialManager.Active)
					{
						TutorialManager.Active.EndTutorial(TutorialManager.TutorialIndex.Tutorial_Move);
					}

					m_moveVector = Vector2.zero;
					
					if(Input.GetKey(KeyCode.W))
					{
						m_moveVector += new Vector2(0,1);
					}
					
					if(Input.GetKey(KeyCode.A))
					{
						m_moveVector += new Vector2(-1,0);
					}
					
					if(Input.GetKey(KeyCode.S))
					{
						m_moveVector += new Vector2(0,-1);
					}
						
					if(Input.GetKey(KeyCode.D))
					{	
						m_moveVector += new Vector2(1,0);
					}
					
					// Any held WASD key replaces the joystick speed. The sum is normalized, so W+D
					// moves at unit speed, while opposite keys cancel to zero and leave the
					// joystick value in place.
					if (m_moveVector != Vector2.zero)
                    {
						aiController.m_speed = m_moveVector.normalized * Time.deltaTime * actor.GetActorAttr(Attribute.AttributeEnum.MOVE_SPEED);
					}
				}
			}
		}
	}
	
	public static void SelectPlayer(GameObject player)
	{

	}
	
	/// <summary>
	/// Checks slots 0, 2, 1 and 3 in that order and returns -1 when none matches.
	/// </summary>
	public static int GetIndexByPlayer(GameObject go)
	{
		if (go == LevelInfo.Active.m_charObject[0])
		{
			return 0;
		}
		
		if (go == LevelInfo.Active.m_charObject[2])
		{
			return 2;
		}
		
		if (go == LevelInfo.Active.m_charObject[1])
		{
			return 1;
		}
		
		if (go == LevelInfo.Active.m_charObject[3])
		{
			return 3;
		}
		
		return -1;
	}
	
	private void UiShrinkSkillAnimtion(int charIndex)
	{
		
	}
	
	private void UiExtendSkillAnimtion(int charIndex)
	{
		
	}
	
	private void UiSkillAnimtion(int charIndex)
	{
 
	}
	
	private GameObject m_selectedGameObject = null;
    private float m_lastDist = 0;

	private void ProcessSelectEnemy()
	{
		// Selection runs when enemy selection is enabled, or when the select-enemy tutorial is the
		// active one.
		if (UIGameManager.Active == null || (!UIGameManager.Active.IsEnemySelectEnabled()) && 
            (!TutorialManager.Active || TutorialManager.Active.GetActiveType() != TutorialManager.TutorialIndex.Tutorial_SelectEnemy))
			return;

        for(int i= 0; i<2; i++)
        {	
			// PC端鼠标交互
			if (GameInput.OnPressed(i))
			{
				Ray ray = Camera.main.ScreenPointToRay(GameInput.GetMousePoint(i));
	            RaycastHit hitInfo;
				// The ray hits only the background layer. Enemies are then searched in a sphere of
				// radius 2 around the hit point.
				if(Physics.Raycast(ray,out hitInfo,float.PositiveInfinity,1 << LayerMask.NameToLayer(Global.Bg_Layer)))
				{
					Collider[] findEnemysInRange = Physics.OverlapSphere(hitInfo.point,2.0f,1 << LayerMask.NameToLayer(Global.Enemy_Layer));
					
					// The starting value of 100 exceeds the sphere radius, so any enemy found
					// qualifies. Each closer one lowers minRange, so the nearest wins.
					float minRange = 100.0f;
					GameObject minGameObject = null;
					foreach(Collider collistInfo in findEnemysInRange)
					{
						//distance
						float mag = (hitInfo.point - collistInfo.gameObject.transform.position).sqrMagnitude;
						if(mag < minRange*minRange)
						{
							minGameObject = collistInfo.gameObject;
							minRange = Mathf.Sqrt(mag);
						}
					}
					if(minGameObject)
					{
						SelectEnemy(minGameObject);

						if (LevelInfo.Active)
						{
							LevelInfo.Active.m_selectEnemyTime += 1;
						}

						// check tutorial 
						if (TutorialManager.Active && TutorialManager.Active.GetSelectEnemy() == minGameObject)
						{
							TutorialManager.Active.EndTutorial(TutorialManager.TutorialIndex.Tutorial_SelectEnemy);
						}
						// Stops after the first pointer that selects an enemy.
						break;
					}
				}
			}
        }
	}

	// 选定了一个敌机
	private void SelectEnemy( GameObject hit)
	{
		if (!Global.IsValidObject(hit))
		{
			return;
		}

		if (LevelInfo.Active && LevelInfo.Active.m_currentCharObjects.Count > 0)
		{
			// Only the first current character gets the target and the aim effect.
			GameObject go = LevelInfo.Active.m_currentCharObjects[0];
			Actor PlayerActor = go.GetComponent<Actor>();
			CharacterAi aiController = go.GetComponent<CharacterAi>();

			if (PlayerActor && aiController)
			{
				// The target is set only when the enemy is within the character's attack radius.
				// The aim effect below is still shown either way.
				if (PlayerActor.IsInAttackRadius(hit.transform.gameObject))
				{
					PlayerActor.SetUserSelectTarget(hit.transform.gameObject);
				}

				// effect
				if (aiController.m_aimEffect && aiController.AimEffectObj == null)
				{
					GameObject effect = (GameObject)Instantiate(aiController.m_aimEffect,hit.transform.position,hit.transform.rotation);
					aiController.AimEffectObj = effect;
					effect.transform.parent = hit.transform;
					
					ValkyrieEffect valkyrieEffect = effect.GetComponent<ValkyrieEffect>();
					if (valkyrieEffect)
					{
						valkyrieEffect.SetSelfDestroy(true);
					}
				}
			}
		}
	}
	
}
