/*
 * Spawns sprite particles from a prefab at a fixed interval and animates each one through actions
 * queued on its own ActionManager. Update adds frame time to a timer and runs emission turns, each
 * of which calls emit a set number of times. emit gives each new child a random offset from the
 * base values for placement, look and motion, then queues move, spin and fade actions on it. A
 * live-particle counter rises in emit and falls when a particle's move action finishes and
 * destroys it. The emitter destroys itself only after a finite turn count is used up and that
 * counter is back to zero.
 */
using UnityEngine;
using System;

namespace BrateLin
{
    public class CVParticle : MonoBehaviour 
	{
		public SpriteRenderer uParticlePrefab;						// パーティクルプレハブ
		public string uSortingLayer;								// 表示順設定
		public int uSortingOrder;									// 表示優先度

		public ActionManager uActionManager;						// アクションマネージャー

		public float uRandomMoveAngle;                              // 移動方向(ランダム→中心に対する差)
		public ActionBase.TimeFuncType uMoveTimeFunc;				// 移動イージング

		public enum FadeTimeType
		{
			kRate,													// フェードスタート時間[割合]
			kTime,													// フェードスタート時間[秒]
		}
		public FadeTimeType uFadeTimeType;							// フェード開始時間のタイプ

		public int uEmitTurnCount = -1;								// 生成回数(-1:無限)
        public float uEmitTerm = 0.1f;                              // 生成間隔
        public int uEmitParticleCount = 1;                            // 生成数

        public bool uAutoDestroy = true;							// 自動削除
        
		public Vector3 uBaseCreatePosition = new Vector3(0, 0, 0);	// 生成位置(基本)
		public Vector3 uRandomCreatePosition = new Vector3(320, 0, 0);       // 生成位置(ランダム)

        public Vector3 uBaseScale = new Vector3(1, 1, 1);			// 拡縮初期値(基本)
        public Vector3 uRandomScale = new Vector3(0.5f, 0.5f, 0.5f); // 拡縮初期値(ランダム→中心に対する差)

        public Vector3 uBaseRotation = new Vector3(0f, 0f, 0f);     // 回転初期値(基本)
        public Vector3 uRandomRotation = new Vector3(180f, 180f, 180f); // 回転初期値(ランダム→中心に対する差)

        public Vector3 uRandomSpin = new Vector3(100f, 100f, 100f);    // 回転量(ランダム→中心に対する差)

        public float uBaseSpeed = 350f;								// 飛行速度(基本)
		public float uRandomSpeed = 200f;    						// 飛行速度(ランダム→中心に対する差)

		public float uBaseMoveAngle = 90f;							// 移動方向(基本)

		public float uBaseLifeTime = 1f;							// 生存時間(基本)
		public float uRandomLifeTime = 0.5f;						// 生存時間(ランダム→中心に対する差)

        public Color uBaseColor = Color.white;                      // 色(基本)
        public Color uRandomColor = new Color(0f, 0f, 0f, 0f);		// 色(ランダム→中心に対する差)

        public float uFadeStartTime = 0.5f;							// フェード開始時間

        private float _ingEmitTime = 0;                             // 生成時間計測用
        private int _ingEmitTurnCount = 0;							// 生成中のループ数
		private int _ingParticleCount = 0;							// 生存中のパーティクル数
		 

        void Start () 
		{
		}

        void Update () 
		{
			// Only a positive turn count can end the emitter. With -1, emission never stops, and
			// with 0 the loop below never runs, so neither case destroys the object. Particles
			// still in flight keep the emitter alive until their callbacks bring the counter to
			// zero.
			if(uEmitTurnCount > 0 && _ingEmitTurnCount >= uEmitTurnCount && uAutoDestroy == true && _ingParticleCount <= 0)
			{
				//Particleモジュールを消去
	            Destroy(gameObject);
			}
            else
            {
			    var deltaTime = Time.deltaTime;
			    _ingEmitTime += deltaTime;
			    // A loop rather than an if so a long frame catches up on all missed emissions;
			    // e.g. term 0.1 and a 0.35 s frame emit three turns and carry 0.05 s. A term of
			    // zero or less never exits; a finite turn count stops emitting once reached.
			    while (_ingEmitTime >= uEmitTerm && (uEmitTurnCount < 0 || _ingEmitTurnCount < uEmitTurnCount))
			    {
				    _ingEmitTime -= uEmitTerm;
				    _ingEmitTurnCount ++;
				    // Each turn emits uEmitParticleCount particles at once, all on the same frame.
				    for(int i = 0; i < uEmitParticleCount; i ++)
				    {
					    emit();//パーティクルの生成
				    }
			    }
            }
		}


		void emit()
        {
			// Counted before spawning; the move action's callback is the only place the count goes
			// down.
			_ingParticleCount ++;

            var newPart = Instantiate(uParticlePrefab);

			// The actions run on the spawned particle's ActionManager, not on uActionManager, so
			// the calls below need the prefab to carry that component.
			ActionManager tActionMng = newPart.GetComponent<ActionManager>();

            // Passing false keeps the prefab's local values, so the position, scale and rotation
            // set next are relative to the emitter.
            newPart.transform.SetParent(transform, false);


			newPart.sortingLayerName = uSortingLayer;
			newPart.sortingOrder = uSortingOrder;


			// 位置等の設定
			newPart.transform.localPosition = uBaseCreatePosition + new Vector3(UnityEngine.Random.Range(-uRandomCreatePosition.x, uRandomCreatePosition.x),
                                                                                UnityEngine.Random.Range(-uRandomCreatePosition.y, uRandomCreatePosition.y),
                                                                                UnityEngine.Random.Range(-uRandomCreatePosition.z, uRandomCreatePosition.z));

            
            // Each axis is the base plus a uniform offset in [-r, r]. With the defaults, scale
            // runs from 0.5 to 1.5 on every axis.
            newPart.transform.localScale = uBaseScale + new Vector3(UnityEngine.Random.Range(-uRandomScale.x, uRandomScale.x),
                                                                    UnityEngine.Random.Range(-uRandomScale.y, uRandomScale.y),
                                                                    UnityEngine.Random.Range(-uRandomScale.z, uRandomScale.z));

            newPart.transform.localEulerAngles = uBaseRotation + new Vector3(UnityEngine.Random.Range(-uRandomRotation.x, uRandomRotation.x),
                                                                    UnityEngine.Random.Range(-uRandomRotation.y, uRandomRotation.y),
                                                                    UnityEngine.Random.Range(-uRandomRotation.z, uRandomRotation.z));

            // Each channel gets its own offset and is clamped to 0..1. The default zero range
            // gives exactly uBaseColor.
            Color tParticleColor = new Color(Mathf.Clamp01(uBaseColor.r + UnityEngine.Random.Range(-uRandomColor.r, uRandomColor.r)),
                                            Mathf.Clamp01(uBaseColor.g + UnityEngine.Random.Range(-uRandomColor.g, uRandomColor.g)),
                                            Mathf.Clamp01(uBaseColor.b + UnityEngine.Random.Range(-uRandomColor.b, uRandomColor.b)),
                                            Mathf.Clamp01(uBaseColor.a + UnityEngine.Random.Range(-uRandomColor.a, uRandomColor.a)));

            newPart.color = tParticleColor;

            // Lifetime, speed and angle are drawn once and shared by the move, spin and fade. For
            // example, base 1 with range 0.5 gives 0.5 to 1.5 seconds.
            var tTime = uBaseLifeTime + UnityEngine.Random.Range(-uRandomLifeTime, uRandomLifeTime);
            var tSpeed = uBaseSpeed + UnityEngine.Random.Range(-uRandomSpeed, uRandomSpeed);
            // Degrees are converted to radians for Cos and Sin. With base 90 and no range, the
            // particle flies straight up the local y axis.
            var tMove = (uBaseMoveAngle + UnityEngine.Random.Range(-uRandomMoveAngle, uRandomMoveAngle)) * Mathf.Deg2Rad;

            //アクション設定
			ActionData tMoveData = tActionMng.addAction();
			// The target is the start plus tSpeed along the angle, so tSpeed is the distance
			// covered over the whole lifetime, not units per second. For example, speed 350 at 0
			// degrees moves 350 units along x.
			tMoveData.addMoveFromTo(newPart.gameObject, tTime, newPart.transform.localPosition, newPart.transform.localPosition + new Vector3(Mathf.Cos(tMove) * tSpeed, Mathf.Sin(tMove) * tSpeed, 0f), uMoveTimeFunc, true, true);
			// This is queued after the move in the same action, so the particle is uncounted and
			// removed when its flight ends.
			tMoveData.addCallFunc(()=>{
				_ingParticleCount --;
				Destroy(newPart.gameObject);
			});
			tMoveData.onAction();

            ActionData tSpinData = tActionMng.addAction();
			// Spin adds a random offset per axis to the starting angles over the same lifetime, up
			// to ±100 degrees with the defaults.
			tSpinData.addRotateFromTo(newPart.gameObject, tTime, newPart.transform.localEulerAngles, newPart.transform.localEulerAngles + new Vector3(UnityEngine.Random.Range(-uRandomSpin.x, uRandomSpin.x),
                                                                                UnityEngine.Random.Range(-uRandomSpin.y, uRandomSpin.y),
                                                                                UnityEngine.Random.Range(-uRandomSpin.z, uRandomSpin.z)));
			tSpinData.onAction();

            //アクション設定
			ActionData tFadeData = tActionMng.addAction();

			// kRate treats uFadeStartTime as a fraction of the lifetime, and kTime treats it as
			// seconds. For example, with lifetime 1.2 and a value of 0.5, the fade starts at 0.6 s
			// under kRate and at 0.5 s under kTime.
			if(uFadeTimeType == FadeTimeType.kRate)
			{

	            //アクション設定
				tFadeData.addDelayTime(tTime * uFadeStartTime, null);
			}
			else if(uFadeTimeType == FadeTimeType.kTime)
			{

	            //アクション設定
				tFadeData.addDelayTime(uFadeStartTime, null);
			}

			// The fade always lasts half the lifetime whatever the delay, and only alpha goes to
			// zero. With kRate 0.5 it ends exactly as the move finishes.
			tFadeData.addFadeFromToSpriteRenderer(newPart, tTime / 2, newPart.color, new Color(newPart.color.r, newPart.color.g, newPart.color.b, 0));
			tFadeData.onAction();
		}
	}
	
}
