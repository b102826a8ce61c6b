/*
 * Moves a boss plane along the central path relative to a target car. After the level-init event
 * it eases down from m_StartHeight and from m_StartDistance toward m_TargetDistance. On landing it
 * opens, starts the oil attack and fires mine attacks on a timer. Init must run first, because
 * Update moves the plane unconditionally using the path manager and target that Init stores.
 * Mission props aimed at the plane reduce m_HP; at zero a destroy event is sent and the attacks
 * stop.
 */
using UnityEngine;


public class GameCarPlane:Controller {
		//路线管理器和目标玩家
		private GameSceneCenterPathManager m_PathManager;
		private GameCarPlayer m_TargetPlayer;
		//当前的高度 和 当前框距
		private float m_CurrentHeight;
		private float m_CurrentDistance;
		//是否开始着陆
		private bool m_IsStartLand;
		private bool m_IsStartGame;
		//准备攻击
		private BossShootOilPath m_OilShoot;
		private BossAttackPos m_AttackPos;
		//是否刷新矿物
		private bool m_IsRefreshMine;
		private Transform mCurrentTransform;
		private EffectCarDestroy mHurtEffect;
		private bool m_IsDestroy;
		//摇摆
		private Transform m_LeanTransform;
		private float mCurrentLeanAngle;
		private Animation m_PlaneAni;

        [HideInInspector]
        public float m_OriginHP;

		public float m_TargetDistance  = 200f;
		public float m_StartDistance = -200f;
		public float m_StartHeight = 30f;
		public float m_OilAttackTime = 4;
		public float m_MineAttackTime = 15;
		/// <summary>
		/// Starting at 8 means the first mine attack comes 7 seconds after landing under the
		/// default 15-second period, and every 15 seconds after that.
		/// </summary>
		private float m_MineAttackTimer = 8;
		public float m_HP = 3000;
		//私有混元片
		private Game_Fix_Boss_Height m_Shadow;
		public AudioSource m_FlyAudio;
		public AudioSource m_OpenAudio;
		
		#region 监听器
        /// <summary>
        /// Each registration here has a matching removal in OnDisable, so a disabled plane handles
        /// none of these events.
        /// </summary>
        private void OnEnable() {
            RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnListenInitLevelFinish);
            RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
            RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_END, OnListenGameEnd);
            RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, OnHandleActiveProps);
            RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, OnListenGameStop);
            RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, OnListenGameContinue);
        }
        
        private void OnDisable() {
            UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnListenInitLevelFinish);
            UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
            UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_END, OnListenGameEnd);
            UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, OnHandleActiveProps);
            UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, OnListenGameStop);
            UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, OnListenGameContinue);
        }
        
        private object OnListenGameStop(object pSender) {
            m_FlyAudio.Stop();
            return null;
        }
        
        private object OnListenGameContinue(object pSender) {
            m_FlyAudio.Play();
            return null;
        }
		
		public void Init(GameCarPlayer Target) {
			m_PathManager = GameSceneCenterPathManager.Singleton();
			m_TargetPlayer = Target;
			m_OilShoot = transform.GetComponentInChildren<BossShootOilPath>();
			m_CurrentDistance = m_StartDistance;
			m_CurrentHeight = m_StartHeight;
			m_AttackPos = Target.transform.FindChild("BossAttackPos").GetComponent<BossAttackPos>();
			mCurrentTransform = transform;
			mHurtEffect = GetComponentInChildren<EffectCarDestroy>();
			m_LeanTransform = transform.FindChild("Mesh");
			m_PlaneAni = m_LeanTransform.GetComponentInChildren<Animation>();
			m_Shadow = transform.GetComponentInChildren<Game_Fix_Boss_Height>();
            m_Shadow.SetIsFixHeight(true);
            // The starting HP becomes the ceiling for the clamp in SetMission.
            m_OriginHP = m_HP;
		}
		
		private object OnListenInitLevelFinish(object pSender) {
		    m_IsStartLand = true;
			m_IsStartGame = false;
			m_FlyAudio.Play();
			return null;
		}
		
		private object OnListenGameOver(object pSender) {
			m_OilShoot.SetRefresh(false, 0);
			m_IsRefreshMine = false;
			m_IsDestroy = true;
			m_FlyAudio.Stop();
			return null;
		}
		
		private object OnListenGameEnd(object pSender) {
		    gameObject.SetActive(false);
		    return null;
		}
		
		private object OnHandInitBossAttackPos(object pSender) {
		    m_AttackPos = m_AttackPos;
		    return null;
		}
		#endregion 
		public void SetBreak(GameObject Other) {
		    SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DESTROY, ECarType.Pursue);
		}
		
		private void Update(){
			
            UpdateLandAction();
			UpdateMove();

			UpdateMineAttack();
		}

		private void UpdateLandAction() {
			if(!m_IsStartLand) { 
				return;
			}
			// Lerp with smoothDeltaTime*0.5 closes about 1% of the remaining gap per frame at 50
			// fps, so height and distance approach their targets roughly exponentially.
			m_CurrentHeight = Mathf.Lerp(m_CurrentHeight,0,Time.smoothDeltaTime * 0.5f);
			m_CurrentDistance = Mathf.Lerp(m_CurrentDistance,m_TargetDistance,Time.smoothDeltaTime * 0.5f);
			// Once SetLand passes its destroyed check it sets m_IsRefreshMine, so it runs a single
			// time. Later frames reach the snap below 0.1, which ends the descent.
			if(m_CurrentHeight < 0.5f && !m_IsRefreshMine) {
				SetLand();
			} else if (m_CurrentHeight < 0.1f) {
				m_CurrentDistance = m_TargetDistance;
				m_CurrentHeight = 0;
				m_IsStartLand = false;
			}
		}
		
		private void UpdateMove() {
			Vector3 mPos,mTargetLook	;
			// Position comes from the path manager at m_CurrentDistance from the target's closest
			// path index, raised by the current height. mPos drives the facing and mTargetLook
			// drives the lean.
			transform.position = m_PathManager.GetNextPosWithDistance(m_TargetPlayer.mCurrentClosetIndex,m_TargetPlayer.mCurrentClosetIndex + 1, m_TargetPlayer.transform.position, m_CurrentDistance,out mPos,out mTargetLook) + Vector3.up * m_CurrentHeight;
            mCurrentTransform.rotation = Quaternion.Lerp(mCurrentTransform.rotation,Quaternion.LookRotation(mPos - mCurrentTransform.position),Time.deltaTime * 8);
			// Pitch and roll are discarded, so the body turns only in yaw.
			mCurrentTransform.localEulerAngles = new Vector3(0, mCurrentTransform.localEulerAngles.y, 0);
            float mAngle = OtherTool.GetAngle(mCurrentTransform.forward, mTargetLook - mCurrentTransform.position);
            // Lean is the target's speed times the angle toward mTargetLook, divided by 200. It is
            // applied as negative roll on the mesh and eased at rate 4.
            mCurrentLeanAngle = m_TargetPlayer.mCurrenMoveSpeed * mAngle / 200;
            m_LeanTransform.localRotation = Quaternion.Lerp(m_LeanTransform.localRotation,Quaternion.Euler(new Vector3(0,0, -mCurrentLeanAngle)),Time.deltaTime * 4);
		}

        private void SetLand() {
            if (m_IsDestroy) return;
			m_IsRefreshMine = true;
			m_PlaneAni.Play();
			m_OpenAudio.Play();
			m_OilShoot.SetRefresh(true, m_OilAttackTime);
			m_Shadow.SetIsFixHeight(false);
        }

        private void UpdateMineAttack() {
            if (!m_IsRefreshMine) return;
            m_MineAttackTimer += Time.deltaTime;
            if (m_MineAttackTimer > m_MineAttackTime) {
                // Resetting to 0 after firing keeps a fixed period; any time past the period is
                // dropped.
                m_MineAttackTimer = 0;
                m_AttackPos.SetInitAttack();
            }
        }
        
        #region 对外接口
        private object OnHandleActiveProps(object pSender) {
			StructPropsSendInfo mEventInfo = (StructPropsSendInfo)pSender;
            // Only props whose target is this plane or one of its children are handled.
            if (!mEventInfo.m_Target.transform.IsChildOf(mCurrentTransform)) {
				return null;
			}
            EPropsType mType = mEventInfo.m_PropsType;
            switch (mType) {
                case EPropsType.Mission:
                    // The payload must be a boxed float; it is unboxed as the damage amount.
                    SetMission((float)mEventInfo.pSender);
                    break;
            }
            return null;
        }
        private void SetMission(float HurtValue) {
			// HP is clamped to 0..m_OriginHP, so a negative value heals only up to the starting
			// HP. E.g. 3000 HP hit for 1200 leaves 1800.
			m_HP = Mathf.Clamp(m_HP - HurtValue, 0, m_OriginHP);
			if (m_HP < 0.01f) {
				SetDestroy();
			}
		}
        
        private void SetDestroy() {
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DESTROY, ECarType.Pursue);
			if(mHurtEffect != null){
				mHurtEffect.ShowDestroyEffect();
			}
			m_OilShoot.SetRefresh(false, 0);
			m_IsRefreshMine = false;
			// With the flag set, SetLand returns early and cannot turn the attacks back on.
			m_IsDestroy = true;
		}
		
		#endregion
}
