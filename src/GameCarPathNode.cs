/*
 * Follows a car along a chain of path nodes by keeping the node it last passed and the next one.
 * When TestPathNode finds the next node has become the nearer of the two, or lies within
 * m_CloseDistance, it moves the pair forward and raises a node-change event. Race distance comes
 * from a DistanceCounter component, offset by one lap's length once the car crosses the head node
 * after the start check is armed. Overtaking sounds are limited per opponent by a two-second
 * cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//GameCarPathNode 处理了竞速线的问题
public class GameCarPathNode:GameCarPhysical {
		#region 变量
		protected Transform m_CurrentTransform;
		private bool m_IsEqual;												//在人类玩家的环境下位置等于这一帧
		public PathNode m_ClosePathNode,m_NextPathNode;			//在进入node1先设置node1的下一个节点为node2，然后node2将node1记录下来，node1将node2记录下来
		public float m_tempDistance;
		private DistanceCounter m_DistanceCounter;
		public float m_CloseDistance = 64f;
		protected PathCrossManager mPathManager;
		protected bool mIsNextLap;
		/// <summary>
		/// Opponents whose overtake sound was triggered in the last two seconds. SetOverTakedEffect
		/// adds each one and WaitRemoveTarget removes it.
		/// </summary>
		private List<object> mCachePlayAudioList = new List<object>();
		private bool IsStartCheck;												//是否检验过线，防止开局直接刷圈的bug
		#endregion
		#region 逻辑
		public void RetainEqual(){
		    CancelInvoke("ClearEqual");
			m_IsEqual = true;
			Invoke("ClearEqual",mOverTakedTimerMax);
		}
		
		public void ClearEqual(){
			m_IsEqual = false;
		}
		
		/// <summary>
		/// Projects both cars' offsets from the close node onto the unit direction toward the next
		/// node. It returns true only when vCar's projection is larger, and it then clears the
		/// window, so each RetainEqual gives one report. E.g. with nodes at (0,0,0) and (10,0,0),
		/// this car at (3,0,1) and vCar at (5,0,-2), the projections are 3 and 5, so it returns
		/// true; sideways offset is ignored.
		/// </summary>
		public bool IsAhead(GameCarPathNode vCar){
			if(m_IsEqual){
				Vector3 mVector0 = transform.position - m_ClosePathNode.transform.position;
				Vector3 mVector1 = vCar.transform.position - m_ClosePathNode.transform.position;
				Vector3 mVector2 = m_NextPathNode.transform.position - m_ClosePathNode.transform.position;
				float mSpace1 = Vector3.Dot(mVector0,mVector2.normalized);
				float mSpace2 = Vector3.Dot(mVector1,mVector2.normalized);
				if(mSpace2 > mSpace1){
					m_IsEqual = false;
					return true;
				}
			}
			return false;
		}
        
        public PathNode GetClosePathNode() {
            return m_ClosePathNode;
        }
        
        public PathNode GetNextPathNode() {
			return m_NextPathNode;
		}
		
		public float GetDistance(){
			if(m_DistanceCounter == null){
				Debug.LogError("Car Name:" + name+" DistanceCounter = null");
			}
			// With mIsNextLap set, the counter receives one lap's length from DistanceByLap(1) as
			// its offset. The result is cached in m_tempDistance for GetAllDistance.
			m_tempDistance = m_DistanceCounter.GetDistance(mIsNextLap ? mPathManager.DistanceByLap(1):0);
			return m_tempDistance;
		}
		
		public float GetAllDistance(){
		    if(m_DistanceCounter == null || mPathManager == null){
				LogManager.LogError("Car Name:" + name+" DistanceCounter = null");
			}
			// Uses the value cached by the last GetDistance call, so it is only current if
			// GetDistance ran first. It adds the distance for mCurrentLap.
			return m_tempDistance + mPathManager.DistanceByLap(mCurrentLap);
		}
		
		private void RestDistance() {
		    m_DistanceCounter.RestDistance();
		}
		#endregion
		
		#region mono回调
		protected override void Awake() {
		    base.Awake();
			m_CurrentTransform = transform;
			mPathManager = PathCrossManager.Singleton();
		}
		
		public override void Start() {
		    m_DistanceCounter = GameObjectTool.GetAddComponent<DistanceCounter>(gameObject);
		    base.Start();
		}
		
		protected virtual object OnListenStartGame(object pSender) {
		    // Arms IsStartCheck ten seconds after the game starts, so crossing the head node in
		    // the opening seconds does not set mIsNextLap.
		    Invoke("DelatStartCheck", 10);
		    return null;
		}
		
		public void InitPathNode() {
		    if (mPathManager == null) return;
		    m_ClosePathNode = mPathManager.GetCloseNode(transform);
		    m_NextPathNode = mPathManager.GetNextSingleNode(m_ClosePathNode);
		    NodeChange();
		}
		
		public override void SetLapNumber(int LapValue) {
            RestDistance();
            base.SetLapNumber(LapValue);
        }
        
        private void DelatStartCheck() {
            IsStartCheck = true;
        }
		
		protected virtual bool TestPathNode(){					//从我的环境来
			if(GetIsClosePathNode()){
			    if (m_NextPathNode == mPathManager.m_HeadPathNode && IsStartCheck) {
					mIsNextLap = true;
				}
				m_ClosePathNode = m_NextPathNode;
				m_NextPathNode = mPathManager.GetNextSingleNode(m_ClosePathNode);
                NodeChange();
				return true;
			}
			return false;
		}
		
		protected void NodeChange(){
		    SendEvent(GameEvent.SceneEvent.EVENT_SCENE_CAR_NODE_CHANGE, gameObject);
		}
		
		protected bool GetIsClosePathNode(){							//这个不一定每次能测试到
		    if (mPathManager == null) return false;
			// Compares squared distances. The car advances when the next node is nearer than the
			// close node by more than one squared unit, or within m_CloseDistance (64 units, i.e.
			// 4096 squared). E.g. squared distances of 100 to the next node and 102 to the close
			// node give 100 < 101, so the car advances. At most one node is passed per call.
			return (m_NextPathNode.transform.position - m_CurrentTransform.position).sqrMagnitude < (m_ClosePathNode.transform.position - m_CurrentTransform.position).sqrMagnitude - 1 ||
			(m_NextPathNode.transform.position - m_CurrentTransform.position).sqrMagnitude < m_CloseDistance * m_CloseDistance ;
		}
		#endregion
		
		#region 碰撞回调
		private void OnTriggerEnter(Collider other) {
            // Entering a PathCrossCollider replaces only the next node. The close node catches up
            // on the next successful TestPathNode.
            PathCrossCollider Temp = other.gameObject.GetComponent<PathCrossCollider>();
            if(Temp != null){
                m_NextPathNode = Temp.m_NextPathNode;
            }
		}
		#endregion
		
		#region 外围接口
		public bool GetIsPlayOverTakeEffect(float TargetSpeed, object Target) {
		    return Mathf.Abs(mCurrenMoveSpeed - TargetSpeed) > 10 && !mCachePlayAudioList.Contains(Target);
		}
		
		public void SetOverTakedEffect(bool IsOverTaked, object Target, Vector3 TargetPos ,float TargetSpeed){
		    // The distance factor is 900 over the squared distance, clamped to 0.2..1. It is 1 at
		    // 30 units or nearer and 0.25 at 60 units.
		    float DistanceConfig = Mathf.Clamp(900f / (TargetPos - mCurrentTransform.position).sqrMagnitude, 0.2f, 1);
		    mCachePlayAudioList.Add(Target);
		    StartCoroutine(WaitRemoveTarget(Target));
		    // Beyond about 65.5 units the factor falls below 0.21 and nothing plays. The target
		    // has already been cached, so it stays silent for two seconds either way.
		    if(DistanceConfig < 0.21f){
		        return;
		    }
		    // A speed gap of 75 gives 75/150 + 0.5 = 1.0. The factor is capped at 1.8 from a gap
		    // of 195 upward.
		    float SpeedConfig = Mathf.Clamp(Mathf.Abs(TargetSpeed - mCurrenMoveSpeed) / 150 + 0.5f, 0.5f, 1.8f);
		    SoundManager.Singleton().m_SoundEffect.Play("GameOverTaked", DistanceConfig * SoundManager.Singleton().m_SoundEffect.GetVolume(), SpeedConfig);
		    if (IsOverTaked) {
		        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_MAINCHARACTER_OVERTAKED, DistanceConfig * SpeedConfig);
		    }
		}

        private IEnumerator WaitRemoveTarget(object Target) {
            yield return new WaitForSeconds(2);
		    mCachePlayAudioList.Remove(Target);
        }
		#endregion
}
