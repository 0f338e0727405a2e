/*
 * Maps two gamepads onto two on-stage characters every frame: the movement axes walk and turn a
 * character relative to the camera, the left stick plays one of eight gesture clips picked by
 * direction and shoulder buttons, the right stick sets a facial expression, and single buttons
 * toggle speech, camera focus, head-look target and idle pose. Characters are found by scene path
 * on a one-second poll, after which Update runs the same handler chain for each with its own
 * parametrosInputPlayer, which holds both the bindings and the press and animation state that must
 * persist between frames. Several handlers share the base3 child's Animation and the camera's
 * script_olharPara, so the call order in tratarInput decides which change lands last in a frame.
 */
using UnityEngine;
using System.Collections;

public class script_gerenciadorInput : MonoBehaviour {
	/// <summary>
	/// Bindings for p1 in constructor order: movement X and Y, left-stick X and Y, right-stick X
	/// and Y, then the T, B, X, Q, R1, R2, L1 and L2 buttons; as an instance field it also carries
	/// this player's state across frames.
	/// </summary>
	private parametrosInputPlayer p1Param = new parametrosInputPlayer(
            "Axis 9",
            "Axis 10",
            "Axis 3",
            "Axis 4",
            "Axis 1",
            "Axis 2",
            KeyCode.JoystickButton0,
            KeyCode.JoystickButton1,
            KeyCode.JoystickButton2,
            KeyCode.JoystickButton3,
            KeyCode.JoystickButton7,
            KeyCode.JoystickButton5,
            KeyCode.JoystickButton6,
            KeyCode.JoystickButton4);


    /// <summary>
    /// Same layout for p2, read from a second set of axis numbers and joystick buttons.
    /// </summary>
    private parametrosInputPlayer p2Param = new parametrosInputPlayer(
            "Axis 11",
            "Axis 12",
            "Axis 7",
            "Axis 8",
            "Axis 6",
            "Axis 5",
            KeyCode.JoystickButton13,
            KeyCode.JoystickButton14,
            KeyCode.JoystickButton15,
            KeyCode.JoystickButton16,
            KeyCode.JoystickButton18,
            KeyCode.JoystickButton18,
            KeyCode.JoystickButton19,
            KeyCode.JoystickButton17);


    /// <summary>
    /// Filled by configurarPlayers: p1 from containerApresentador/apresentador and p2 from
    /// containerPlayer1/player1; Update skips either one while it is null.
    /// </summary>
    public Transform p1;
	public Transform p2;
    /// <summary>
    /// When true, movement on both axes is negated and the computed heading is turned by 180
    /// degrees.
    /// </summary>
    public bool controleInvertido = false;


	/// <summary>
	/// Speed in units per second at full axis deflection; holding L2 without L1 multiplies it by
	/// 1.5, so 2 becomes 3.
	/// </summary>
	public float pVelocidade = 2f;


    /// <summary>
    /// First poll after one second, then once a second until configurarPlayers cancels it.
    /// </summary>
    void Start() {
		InvokeRepeating ("configurarPlayers", 1f, 1f);
    }


    /// <summary>
    /// Looks both characters up by hierarchy path on each tick and cancels the repeating call only
    /// once both references exist with the expected names; a reference found earlier stays assigned
    /// while the other is still missing.
    /// </summary>
    void configurarPlayers() {
		if (GameObject.Find ("containerApresentador/apresentador")) {
			p1 = GameObject.Find ("containerApresentador/apresentador").transform;
		}
		if (GameObject.Find ("containerPlayer1/player1")) {
			p2 = GameObject.Find ("containerPlayer1/player1").transform;
		}
		if (p1 && p2 && p1.name == "apresentador" && p2.name == "player1") {
			CancelInvoke ("configurarPlayers");
		} 

	}
	


    /// <summary>
    /// Both characters read the same Input state but through different axis and button bindings.
    /// </summary>
    void Update () {
		if (p1) {
			tratarInput (p1, p1Param);
		}
		if (p2) {
			tratarInput (p2, p2Param);
		}

	}


	/// <summary>
	/// tratarDeslocamento and tratarAnimacao_analogicoEsquerdo both CrossFade on base3, and
	/// tratarFala and tratarImagemBoca_analogicoDireito both drive script_expressao and
	/// param.falando, so within a frame the later call's change is the one that remains.
	/// </summary>
	private void tratarInput(Transform p, parametrosInputPlayer param) {
        tratarDeslocamento(p, param);
        tratarFala(p, param);
        tratarAnimacao_analogicoEsquerdo(p, param);
        tratarImagemBoca_analogicoDireito(p, param);
        tratarFocoCamera(p, param);
        tratarPersonagemOlharPara(p, param);
        tratarAlteracaoAnimacaoIdle(p, param);
    }
	 

	/// <summary>
	/// Moves the container along X and Z from the movement axes, picks a walk or run clip from the
	/// held shoulder buttons and turns the model toward the stick direction; deslocando records any
	/// movement this frame and girar whether a turn is allowed.
	/// </summary>
	private void tratarDeslocamento(Transform p, parametrosInputPlayer param) {
        bool deslocando = false;
        bool girar = false;
        float rotacao = 0f;
		
        // X
        if (Input.GetAxis(param.eixoX_tradicional) > 0f || Input.GetAxis(param.eixoX_tradicional) < 0f) {

			// This condition reduces to L2 held and L1 not held, with R2 irrelevant; the Z block
			// below applies the same rule.
			float pVelocidade_ = pVelocidade;
			if ((Input.GetKey(param.botao_l2) && !Input.GetKey(param.botao_r2) && !Input.GetKey(param.botao_l1)) || 
				(Input.GetKey(param.botao_l2) && Input.GetKey(param.botao_r2) && !Input.GetKey(param.botao_l1))) {
				pVelocidade_ = pVelocidade * 1.5F;
			}
			// Frame-rate independent step: axis 0.5, deltaTime 0.02 and speed 2 give 0.02 units.
			float x = Input.GetAxis(param.eixoX_tradicional) * Time.deltaTime * pVelocidade_;
            if (controleInvertido)
            {
                x = x * -1f;
            }
			// Translate works in the container's local space, whose yaw is set to the camera's
			// further down, so movement follows the camera heading from the next frame on.
			p.parent.Translate(x, 0, 0);

            girar = true;
            deslocando = true;
		}
        // Z
        if (Input.GetAxis(param.eixoY_tradicional) > 0f || Input.GetAxis(param.eixoY_tradicional) < 0f) {

			float pVelocidade_ = pVelocidade;
			if ((Input.GetKey(param.botao_l2) && !Input.GetKey(param.botao_r2) && !Input.GetKey(param.botao_l1)) || 
				(Input.GetKey(param.botao_l2) && Input.GetKey(param.botao_r2) && !Input.GetKey(param.botao_l1))) {
					pVelocidade_ = pVelocidade * 1.5F;
			}
			float z = Input.GetAxis(param.eixoY_tradicional) * Time.deltaTime * pVelocidade_;
            if (controleInvertido)
            {
                z = z * -1f;
            }
			// The Y axis is negated into Z, so a negative axis reading moves the container toward
			// +Z.
			p.parent.Translate(0, 0, -z);

            girar = true;
            deslocando = true;
		}
		// base3 is searched as a direct child of p; if it is absent, the clip and yaw updates are
		// skipped but the move above has already happened.
		if (deslocando) {
			Transform trans = p.Find("base3");
			if (p.Find("base3")) {
				float cameraAngleY = GameObject.Find ("_animacoes/Main Camera").transform.eulerAngles.y;
				// trans.parent is p and trans.parent.parent is its container; both take the
				// camera's yaw, which keeps the container's local axes aligned with the view.
				trans.parent.eulerAngles = new Vector3 (0, cameraAngleY, 0);
				trans.parent.parent.eulerAngles = new Vector3 (0, cameraAngleY, 0);

				// Marks a walk or run clip as playing, so the idle clip is cross-faded only once
				// when movement stops.
				param.animcaoWalkEmAndamento = true;

				// Clip by modifier set: none gives walk[0], L2 gives run[0], L2+R2 gives run[1],
				// L1 gives walk[1], R2 gives walk[2]; L1 combined with any other button leaves the
				// current clip playing.
				if (!Input.GetKey(param.botao_l2) && !Input.GetKey(param.botao_l1) && !Input.GetKey(param.botao_r2)) {
							trans.animation.CrossFade (param.animacoesWalk [0]);
				} else if (Input.GetKey (param.botao_l2) && !Input.GetKey (param.botao_l1) && !Input.GetKey (param.botao_r2)) {
					trans.animation.CrossFade (param.animacoesRun [0]);
				} else if (Input.GetKey (param.botao_l2) && !Input.GetKey (param.botao_l1) && Input.GetKey (param.botao_r2)) {
					trans.animation.CrossFade (param.animacoesRun [1]);
				} else if (!Input.GetKey(param.botao_l2) && Input.GetKey (param.botao_l1) && !Input.GetKey(param.botao_r2)) {
					trans.animation.CrossFade (param.animacoesWalk [1]);
				} else if (!Input.GetKey(param.botao_l2) && !Input.GetKey (param.botao_l1) && Input.GetKey (param.botao_r2)) {
					trans.animation.CrossFade (param.animacoesWalk [2]);
				}
				
			}
		} else {
			// Idle returns to param.animacaoIdle, the pose chosen with the T button.
			Transform trans = p.Find("base3");
			if (param.animcaoWalkEmAndamento) {
				param.animcaoWalkEmAndamento = false;
				trans.animation.CrossFade(param.animacaoIdle);
			}
        }
        

        // Both axes non-zero marks a diagonal; releasing either starts a 0.1-second window in
        // which turning is suppressed, so the diagonal facing is not replaced by the direction of
        // whichever axis is released last.
        if ((Input.GetAxis(param.eixoX_tradicional) > 0 || Input.GetAxis(param.eixoX_tradicional) < 0) &&
            (Input.GetAxis(param.eixoY_tradicional) > 0 || Input.GetAxis(param.eixoY_tradicional) < 0))
        {
            param.diagonal = true;
            param.saindoDiagonal = false;
            param.diagonalMomento = Time.time;
            print(p.name + " entrou na diagonal");
        }
        else
        {
            if (param.diagonal)
            {
                param.diagonal = false;
                param.saindoDiagonal = true;
                param.saindoDiagonalMomento = Time.time;
            }
        }
        if (param.saindoDiagonal)
        {
            print(p.name + " saindo da diagonal " + Time.time.ToString());
            // After more than 0.1 s the window closes; until then girar is cleared even though the
            // character may still be moving.
            if ((Time.time - param.saindoDiagonalMomento) > 0.1)
            {
                param.saindoDiagonal = false;
                print(p.name + " saiu da diagonal " + Time.time.ToString());
            }
            else
            {
                girar = false;
            }
        }
        

        // rotacao
        if (girar)
        {

            // With no camera target, the heading comes from the stick angle plus the camera yaw
            // and is applied in world space to base3; with a target, only exact -1, 0 or 1
            // readings map to eight fixed local headings on the first child.
            if (GameObject.Find("_animacoes/Main Camera").GetComponent<script_olharPara>().destino == null)
            {
                // Atan2(x, -y) in degrees (57.2957795 is 180/π): x = 1, y = 0 gives 90, and with a
                // camera yaw of 30 the target becomes 120.
                rotacao = (Mathf.Atan2(
                    Input.GetAxis(param.eixoX_tradicional),
                    -Input.GetAxis(param.eixoY_tradicional)) * 57.2957795F);
                rotacao += GameObject.Find("_animacoes/Main Camera").transform.eulerAngles.y;

                // Turns over 0.25 s with linear easing; controleInvertido adds 180 degrees.
                iTween.RotateTo(p.Find("base3").gameObject, iTween.Hash("y", controleInvertido ? rotacao + 180f : rotacao,
                             "easetype", "linear",
                             "islocal", false,
                             "time", .25f
     ));
            }
            else
            {
                // These pairs give the same angles the Atan2 formula would, e.g. x = -1, y = 1
                // gives 225; fractional readings match no branch and leave rotacao at 0.
                if (Input.GetAxis(param.eixoX_tradicional) == 1 && Input.GetAxis(param.eixoY_tradicional) == 0)
                {
                    rotacao = 90f;
                }
                else if (Input.GetAxis(param.eixoX_tradicional) == 1 && Input.GetAxis(param.eixoY_tradicional) == -1)
                {
                    rotacao = 45f;
                }
                else if (Input.GetAxis(param.eixoX_tradicional) == 0 && Input.GetAxis(param.eixoY_tradicional) == -1)
                {
                    rotacao = 0;
                }
                else if (Input.GetAxis(param.eixoX_tradicional) == -1 && Input.GetAxis(param.eixoY_tradicional) == -1)
                {
                    rotacao = 315f;
                }
                else if (Input.GetAxis(param.eixoX_tradicional) == -1 && Input.GetAxis(param.eixoY_tradicional) == 0)
                {
                    rotacao = 270f;
                }
                else if (Input.GetAxis(param.eixoX_tradicional) == -1 && Input.GetAxis(param.eixoY_tradicional) == 1)
                {
                    rotacao = 225f;
                }
                else if (Input.GetAxis(param.eixoX_tradicional) == 0 && Input.GetAxis(param.eixoY_tradicional) == 1)
                {
                    rotacao = 180f;
                }
                else if (Input.GetAxis(param.eixoX_tradicional) == 1 && Input.GetAxis(param.eixoY_tradicional) == 1)
                {
                    rotacao = 135f;
                }

                // Applied in local space to child 0, without the camera yaw added.
                iTween.RotateTo(p.GetChild(0).gameObject, iTween.Hash("y", controleInvertido ? rotacao + 180f : rotacao,
                                "easetype", "linear",
                                "islocal", true,
                                "time", .25f
            ));
            }
        }
    }
	
	/// <summary>
	/// Edge-triggered through param.falando: fala() runs once when Q goes down and padrao() once
	/// when it is released, with nothing while the state is unchanged.
	/// </summary>
	private void tratarFala(Transform p, parametrosInputPlayer param) {
		if (Input.GetKey(param.botao_q) && !param.falando) {
			param.falando = true;
			p.GetComponent<script_expressao>().fala();
		} else if (!Input.GetKey(param.botao_q) && param.falando) {
			param.falando = false;
			p.GetComponent<script_expressao>().padrao();
		}
	}

    /// <summary>
    /// Turns the left stick into a sector index from 0 to 7 (-1 when centred) and, only when the
    /// index changes, cross-fades the matching clip from the slot picked by the shoulder buttons,
    /// or the idle clip on -1.
    /// </summary>
    private void tratarAnimacao_analogicoEsquerdo(Transform p, parametrosInputPlayer param)
    {
        int selecao = -1;

        if (Input.GetAxis(param.eixoX_analogicoEsquerda) > 0f || Input.GetAxis(param.eixoX_analogicoEsquerda) < 0f ||
            Input.GetAxis(param.eixoY_analogicoEsquerda) > 0f || Input.GetAxis(param.eixoY_analogicoEsquerda) < 0f)
        {
            float rotacao = 0f;
            // Same angle as for movement: the exact angles 0, 90, 180 and -90 get the even indices
            // and the open ranges between them the odd ones; x = 0.5, y = -0.5 gives 45 and index
            // 1, and x = -1, y = 0 gives -90 and index 6.
            rotacao = (Mathf.Atan2(
                   Input.GetAxis(param.eixoX_analogicoEsquerda),
                   -Input.GetAxis(param.eixoY_analogicoEsquerda)) * 57.2957795F);

            if (rotacao == 0)
            {
                selecao = 0;
            }
            else if (rotacao > 0 && rotacao < 90)
            {
                selecao = 1;
            }
            else if (rotacao == 90)
            {
                selecao = 2;
            }
            else if (rotacao > 90 && rotacao < 180)
            {
                selecao = 3;
            }
            else if (rotacao == 180)
            {
                selecao = 4;
            }
            else if (rotacao < -90)
            {
                selecao = 5;
            }
            else if (rotacao == -90)
            {
                selecao = 6;
            }
            else if (rotacao > -90 && rotacao < 0)
            {
                selecao = 7;
            }
        }

        // Acting only on a change means a held stick plays its clip once; switching shoulder
        // buttons while holding the stick does not start a new clip, because the index is
        // unchanged.
        if (param.indiceSelecaoAnalogicoEsquerdo != selecao)
        {
            param.indiceSelecaoAnalogicoEsquerdo = selecao;

            Transform trans = p.Find("base3");
            if (p.Find("base3"))
            {
                if (selecao == -1)
                {
                    trans.animation.CrossFade(param.animacaoIdle);
                }
                else
                {
                    string[] animacoes_ = null;

                    // The eight branches cover every combination of L1, L2 and R2: none picks slot
                    // 1, L1 slot 2, L2 slot 3, R2 slot 4, L2+R2 slot 5, L1+R2 slot 6, L1+L2 slot 7
                    // and all three slot 8.
                    if (!((Input.GetKey(param.botao_l2) || Input.GetKey(param.botao_l1) || Input.GetKey(param.botao_r2)))) {
                        animacoes_ = param.animacaoesSlot1;
                    } else if (Input.GetKey(param.botao_l1) && !Input.GetKey(param.botao_l2) && !Input.GetKey(param.botao_r2)){
                        animacoes_ = param.animacaoesSlot2;
                    } else if (!(Input.GetKey(param.botao_l1) || !Input.GetKey(param.botao_l2) || Input.GetKey(param.botao_r2))){
                        animacoes_ = param.animacaoesSlot3;
                    } else if (!(Input.GetKey(param.botao_l1) || Input.GetKey(param.botao_l2) || !Input.GetKey(param.botao_r2))){
                        animacoes_ = param.animacaoesSlot4;
                    } else if (!(Input.GetKey(param.botao_l1) || !Input.GetKey(param.botao_l2) || !Input.GetKey(param.botao_r2))){
                        animacoes_ = param.animacaoesSlot5;
                    } else if (Input.GetKey(param.botao_l1) && !Input.GetKey(param.botao_l2) && Input.GetKey(param.botao_r2)){
                        animacoes_ = param.animacaoesSlot6;
                    } else if (Input.GetKey(param.botao_l1) && Input.GetKey(param.botao_l2) && !Input.GetKey(param.botao_r2)){
                        animacoes_ = param.animacaoesSlot7;
                    } else if (Input.GetKey(param.botao_l1) && Input.GetKey(param.botao_l2) && Input.GetKey(param.botao_r2)){
                        animacoes_ = param.animacaoesSlot8;
					}
					if (animacoes_ != null) {
						// The index from 0 to 7 selects one of the slot's eight clip names.
						trans.animation.CrossFade(animacoes_[param.indiceSelecaoAnalogicoEsquerdo]);
					}
                }
            }
        }
    }

    /// <summary>
    /// Picks one of four 90-degree sectors from the right stick and, only when the sector changes,
    /// calls the matching script_expressao method.
    /// </summary>
    private void tratarImagemBoca_analogicoDireito(Transform p, parametrosInputPlayer param)
    {
        int selecao = -1;

        if (Input.GetAxis(param.eixoX_analogicoDireita) > 0f || Input.GetAxis(param.eixoX_analogicoDireita) < 0f ||
            Input.GetAxis(param.eixoY_analogicoDireita) > 0f || Input.GetAxis(param.eixoY_analogicoDireita) < 0f)
        {
            float rotacao = 0f;
            rotacao = (Mathf.Atan2(
                   Input.GetAxis(param.eixoX_analogicoDireita),
                   -Input.GetAxis(param.eixoY_analogicoDireita)) * 57.2957795F);

            // Sectors are centred on -90, ±180, 90 and 0 degrees; x = -1, y = 0 gives -90 and
            // index 0, and a boundary angle such as -45 also falls in sector 0.
            if (rotacao > -135 && rotacao <= -45)
            {
                selecao = 0;
            }
            else if (rotacao > 135 || rotacao <= -135)
            {
                selecao = 1;
            }
            else if (rotacao > 45 && rotacao <= 135)
            {
                selecao = 2;
            }
            else if (rotacao > -45 && rotacao <= 45)
            {
                selecao = 3;
            }
        }

        if (param.indiceSelecaoAnalogicoDireito != selecao)
        {
            param.indiceSelecaoAnalogicoDireito = selecao;

            // A return to centre (-1) changes the face only while Q is held, switching to speech
            // and setting falando so tratarFala calls padrao() on release; without Q the last
            // expression stays.
            if (selecao == 0)
            {
                p.GetComponent<script_expressao>().muitoFeliz();
            }
            else if (selecao == 1)
            {
                p.GetComponent<script_expressao>().assustado();
            }
            else if (selecao == 2)
            {
                p.GetComponent<script_expressao>().triste();
            }
            else if (selecao == 3)
            {
                p.GetComponent<script_expressao>().rindo();
            }else if (Input.GetKey(param.botao_q))
            {
                param.falando = true;
                p.GetComponent<script_expressao>().fala();
            }
        }
    }

    /// <summary>
    /// On each new X press, enables the camera's script_olharPara and sets its target: L2 clears
    /// it, which also switches tratarDeslocamento to camera-relative world-space turning; L1
    /// targets telao; otherwise it targets this character's neck bone.
    /// </summary>
    private void tratarFocoCamera(Transform p, parametrosInputPlayer param)
    {
        if (Input.GetKey(param.botao_x) && !param.botaoX_pressionado)
        {
            param.botaoX_pressionado = true;
            GameObject.Find("_animacoes/Main Camera").GetComponent<script_olharPara>().enabled = true;
            if (Input.GetKey(param.botao_l2))
            {
                GameObject.Find("_animacoes/Main Camera").GetComponent<script_olharPara>().destino = null;
            }
            else if (Input.GetKey(param.botao_l1))
            {
                GameObject.Find("_animacoes/Main Camera").GetComponent<script_olharPara>().destino = GameObject.Find("telao").transform;
            }
            else
            {
                GameObject.Find("_animacoes/Main Camera").GetComponent<script_olharPara>().destino = p.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck");
            }   
        }
        // Clearing the flag on release re-arms the press detection for the next press.
        if (!Input.GetKey(param.botao_x) && param.botaoX_pressionado)
        {
            param.botaoX_pressionado = false;
        }

    }

    /// <summary>
    /// Each new T press advances the idle pose cyclically through animacoesIdle (0, 1, 2, 3, then
    /// back to 0) and cross-fades it at once; walking and a centred left stick also return to this
    /// pose.
    /// </summary>
    private void tratarAlteracaoAnimacaoIdle(Transform p, parametrosInputPlayer param)
    {
        if (Input.GetKey(param.botao_t) && !param.botaoT_pressionado)
        {
            param.botaoT_pressionado = true;
            param.animacaoIdle_indice++;
            if (param.animacaoIdle_indice == param.animacoesIdle.Length)
            {
                param.animacaoIdle_indice = 0;
            }
            param.animacaoIdle = param.animacoesIdle[param.animacaoIdle_indice];
            p.Find("base3").animation.CrossFade(param.animacaoIdle);
        }
        if (!Input.GetKey(param.botao_t) && param.botaoT_pressionado)
        {
            param.botaoT_pressionado = false;
        }

    }

    /// <summary>
    /// Edge-triggered on B; choosing the target is left to the coroutine.
    /// </summary>
    private void tratarPersonagemOlharPara(Transform p, parametrosInputPlayer param)
    {
        if (Input.GetKey(param.botao_b) && !param.botaoB_pressionado)
        {
            param.botaoB_pressionado = true;

            StartCoroutine(tratarPersonagemOlharPara_coroutine(p, param));
        }

        if (!Input.GetKey(param.botao_b) && param.botaoB_pressionado)
        {
            param.botaoB_pressionado = false;
        }
    }
    /// <summary>
    /// Enables HeadLookController, waits 0.1 s and then reads the shoulder buttons held at that
    /// moment: L1+L2 targets player2's neck (player1's for a character named player2), L2 the
    /// character's own base3/olharPara, L1 telaoMidiaImagem, R2 player1 for the presenter or the
    /// presenter for anyone else, and none the camera.
    /// </summary>
    private IEnumerator tratarPersonagemOlharPara_coroutine(Transform p, parametrosInputPlayer param)
    {
        p.GetComponent<HeadLookController>().enabled = true;
        yield return new WaitForSeconds(0.1f);

        if (Input.GetKey(param.botao_l1) && Input.GetKey(param.botao_l2))
        {
            if (p.name == "player1" || p.name == "apresentador")
            {
                p.GetComponent<HeadLookController>().targetObjeto = GameObject.Find("player2/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck").transform;
            }
            else if (p.name == "player2")
            {
                p.GetComponent<HeadLookController>().targetObjeto = GameObject.Find("player1/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck").transform;
            }
        }
        else if (Input.GetKey(param.botao_l2))
        {
            p.GetComponent<HeadLookController>().targetObjeto = p.Find("base3/olharPara");
        }
        else if (Input.GetKey(param.botao_l1))
        {
            p.GetComponent<HeadLookController>().targetObjeto = GameObject.Find("telaoMidiaImagem").transform;
        }
        else if (Input.GetKey(param.botao_r2))
        {
            if (p.name == "apresentador")
            {
                p.GetComponent<HeadLookController>().targetObjeto = GameObject.Find("player1/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck").transform;

            }
            else
            {
                p.GetComponent<HeadLookController>().targetObjeto = GameObject.Find("apresentador/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck").transform;
            }
        }
        else
        {
            p.GetComponent<HeadLookController>().targetObjeto = GameObject.Find("_animacoes/Main Camera").transform;
        }
    }
    


    /// <summary>
    /// Per-player bindings plus the mutable state the handlers keep between frames: press flags,
    /// the diagonal timing window, the current stick selections and the idle-pose cycle; each slot
    /// array has eight clip names to match the left stick's index range 0 to 7.
    /// </summary>
    public class parametrosInputPlayer
    {

        public string eixoX_tradicional;
        public string eixoY_tradicional;
        public string eixoX_analogicoEsquerda;
        public string eixoY_analogicoEsquerda;
        public string eixoX_analogicoDireita;
        public string eixoY_analogicoDireita;
        public KeyCode botao_t;
        public KeyCode botao_b;
        public KeyCode botao_x;
        public KeyCode botao_q;
        public KeyCode botao_r1;
        public KeyCode botao_r2;
        public KeyCode botao_l1;
        public KeyCode botao_l2;

        /// <summary>
        /// True while the button stays held after its press was handled; cleared on release.
        /// </summary>
        public bool botaoX_pressionado;
        public bool botaoB_pressionado;
        public bool botaoT_pressionado;

        public bool falando;

        /// <summary>
        /// Time.time stamps for entering and leaving a diagonal; the leaving stamp times the
        /// 0.1-second no-turn window.
        /// </summary>
        public float diagonalMomento;
        public bool diagonal;
        public bool saindoDiagonal;
        public float saindoDiagonalMomento;

        public bool animcaoWalkEmAndamento;

        /// <summary>
        /// -1 means centred; starting there means a centred stick at startup triggers no CrossFade.
        /// </summary>
        public int indiceSelecaoAnalogicoEsquerdo = -1;
        public int indiceSelecaoAnalogicoDireito = -1;
        public int animacaoIdle_indice = 0;

        /// <summary>
        /// Should equal animacoesIdle[animacaoIdle_indice], so the T cycle advances from the pose
        /// on screen.
        /// </summary>
        public string animacaoIdle = "idle";
        public string[] animacoesIdle = new string[] { "idle", "parado2", "poseLuta", "apreensivo" };
        public string[] animacoesWalk = new string[] { "caminhada1", "walkDescontraida", "walkTriste" };
        public string[] animacoesRun = new string[] { "run2", "run3" };

        public string[] animacaoesSlot1 = {
            "gesticulandoComAsDuasMaos2",
            "gesticulandoComAsDuasMaos",
            "gesticulandoComAsDuasMaos_umaAposOutra",
            "indicandoNao",
            "gesticulandoComDedos" ,
            "gesticulandoCabeca",
            "gesticulandoCabecaAoLado",
            "escorregao"        
        };
        public string[] animacaoesSlot2 = {
            "palmas",
            "preparandoKarate",
            "agradecida",
            "comemoracaoTchauzinho",
            "poseDelicada",
            "vestir1",
            "voceEnlouqueceu",
            "envergonhada"

        };
        public string[] animacaoesSlot3 = {
            "apontamento2",
            "comemoracaoBracosErguidos",
            "comemoracaoPunho",
            "contandoVantagem",
            "deixaPraLa",
            "pisadaNaBola",
            "pisadaNaBolaSeuMadruga",
            "vestir3"

        };
        public string[] animacaoesSlot4 = {
            "chorando",
            "derrota",
            "bravinha",
            "sentadaFeliz",
            "exercicioPolichinelo",
            "exercicioAbdominal",
            "caindo1",
            "caindo2"
        };
        public string[] animacaoesSlot5 = {
            "soco1",
            "soco2",
            "chute1",
            "chute2",
            "levouPancada",
            "poseLuta",
            "mortal",
            "mortalCostas"

        };
        public string[] animacaoesSlot6 = {
            "parkourEstrela",
            "parkourGiroParafuso1",
            "parkourGiroParafuso2",
            "parkourSaltoObstaculo1",
            "pulo1",
            "pulo2",
            "puloGigante",
            "levantarComoNinja"
        };
        public string[] animacaoesSlot7 = {
            "danca1",
            "danca2",
            "danca3",
            "danca4",
            "danca5",
            "danca6",
            "danca7",
            "danca8"

        };
        public string[] animacaoesSlot8 = {
            "danca9",
            "danca10",
            "danca11",
            "danca12",
            "danca13",
            "danca14",
            "danca15",
            "danca16"
        };
        


        /// <summary>
        /// Stores only the bindings; every state field keeps its initializer.
        /// </summary>
        public parametrosInputPlayer(
             string nome_eixoX_tradicional,
            string nome_eixoY_tradicional,
            string nome_eixoX_analogicoEsquerda,
            string nome_eixoY_analogicoEsquerda,
            string nome_eixoX_analogicoDireita,
            string nome_eixoY_analogicoDireita,
            KeyCode key_botao_t,
            KeyCode key_botao_b,
            KeyCode key_botao_x,
            KeyCode key_botao_q,
            KeyCode key_botao_r1,
            KeyCode key_botao_r2,
            KeyCode key_botao_l1,
            KeyCode key_botao_l2
            ) {

            eixoX_tradicional = nome_eixoX_tradicional;
            eixoY_tradicional = nome_eixoY_tradicional;
            eixoX_analogicoEsquerda = nome_eixoX_analogicoEsquerda;
            eixoY_analogicoEsquerda = nome_eixoY_analogicoEsquerda;
            eixoX_analogicoDireita = nome_eixoX_analogicoDireita;
            eixoY_analogicoDireita = nome_eixoY_analogicoDireita;
            botao_t = key_botao_t;
            botao_b = key_botao_b;
            botao_x = key_botao_x;
            botao_q = key_botao_q;
            botao_r1 = key_botao_r1;
            botao_r2 = key_botao_r2;
            botao_l1 = key_botao_l1;
            botao_l2 = key_botao_l2;

        }

    }




}
