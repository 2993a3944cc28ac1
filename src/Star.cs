/*
 * Drives a collectible star through its life cycle. A trigger contact marks it taken once and
 * reports it to the scene, and the scene's take call plays the wake animation. When that ends, the
 * star spins and flies along a Bezier curve to the given position, fades out and runs the stored
 * end action. Spine track completions chain these stages, each starting the next, while reset and
 * show prepare it for reuse.
 */
using BrateLin;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Star : MonoBehaviour {

	//ターゲットの表示
	public SkeletonAnimation uSkeleton;
	
	//移動用のクラス
	public ActionManager uActionManager;

	//uITestSceneのインスタンス
	[HideInInspector]
	public TestScene uTestScene;

	//初期化されているかどうかを管理する変数
	private bool _isInited;

	//移動する場所
	private Vector3 _movePosition;

	//終了時に処理するアクション
	private Action _endAction;

	/// <summary>
	/// Set on the first trigger contact and cleared only by reset, so a star reports itself at most
	/// once per use.
	/// </summary>
	private bool _isTake = false;

	private int _index = -1;

	/**
		初期化
	**/
	private void Start() {
		//スケルトンに対して処理を登録
		uSkeleton.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount) {
			//各トラック終了後の処理
			if( trackIndex == 1 ){
				//目の開き終了後に閉じるモーションに入る
				state.SetAnimation(2, "middle", true);

			}else if( trackIndex == 3 ){
				//取得した時の波紋と回転するモーションの登録
				state.SetAnimation(4, "wakeMiddle", true);
				
				//移動処理
				move();

			}else if( trackIndex == 5 ){
				//フェードアウト後の処理
				state.ClearTracks();

				//終了時の処理を呼び出す
				_endAction();
			}
		};
		
		//モーションの設定
		uSkeleton.state.SetAnimation(1, "start", false);
		
		//初期化済みに変更
		_isInited = true;
	}

	/**
		移動処理
	**/
	private void move() {
		//移動する時間の取得
		float lTime = MathUtil.getDistance(transform.localPosition, _movePosition) / 700.0f;

		//現在設定されているアクションの削除
		uActionManager.clearAllAction();

		//回転モーションの登録
		ActionData lAction1 = uActionManager.addAction();
		// Duration is distance divided by 700, so 350 units gives 0.5 seconds, and the star turns
		// once around z over the same time as the flight.
		lAction1.addRotateFromTo(gameObject, lTime, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 0.0f, 360.0f), ActionBase.TimeFuncType.kDefault);
		lAction1.onAction();

		//移動のモーションの登録
		ActionData lAction2 = uActionManager.addAction();
		// Read by index below as start, first control, second control and end, with 0.3 passed as
		// the curve factor.
		List<Vector3> lBezierList = MathUtil.getBezierPosition(transform.localPosition, _movePosition, 0.3f);
		Vector3 lStartPosition = lBezierList[0];
		Vector3 lControllPosition1 = lBezierList[1];
		Vector3 lControllPosition2 = lBezierList[2];
		Vector3 lEndPosition = lBezierList[3];
		lAction2.addBezierMove(gameObject, lTime, lStartPosition, lControllPosition1, lControllPosition2, lEndPosition, ActionBase.TimeFuncType.kEaseInCubic, false, true);
		// Runs after the flight ends; completion of track 5 then calls the end action from the
		// handler set in Start.
		lAction2.addCallFunc(delegate {
			//アニメーションの破棄
			uSkeleton.state.ClearTracks();
			
			//フェードアウトのモーションの登録
			uSkeleton.state.SetAnimation(5, "end", false);
		});
		lAction2.onAction();
	}

	/**
		取得時の処理
		tMovePosition 取得時の移動場所
		tEndAction 取得後の処理
	**/
	public void take(Vector3 tMovePosition, Action tEndAction) {
		//引数の値をメンバに保存
		_movePosition = tMovePosition;
		// Kept for the track 5 handler; the track 3 animation started below calls move when it
		// completes.
		_endAction = tEndAction;
		
		//設定されているモーションを削除
		uSkeleton.state.ClearTracks();

		//取得時のモーション(波紋)の登録
		uSkeleton.state.SetAnimation(3, "wake", false);
	}

	/**
		取得済みか
		戻り値 : 取得済みかどうか
	**/
	public bool isTake() {
		return _isTake;
	}
	
	/**
		リセット
	**/
	public void reset() {
		// No animation is replayed here; show does that.
		_isTake = false;
		
		//アクションをキャンセル
		uActionManager.clearAllAction();

		//回転している角度を戻す
		transform.localEulerAngles = Vector3.zero;
	}
	
	/**
		インデックスの設定
	**/
	public void setIndex(int tIndex) {
		_index = tIndex;
	}
	
	/**
		インデックスの取得
	**/
	public int getIndex() {
		return _index;
	}
	
	/**
		表示
	**/
	public void show() {
		//初期化が出来ているかどうか
		if (_isInited) {
			//設定されているモーションを削除
			uSkeleton.state.ClearTracks();
			
			//フェードインを再生
			uSkeleton.state.SetAnimation(1, "start", false);
		}
	}

	/**
		他のオブジェクト(白い円)と接触があった場合
		other 接触したオブジェクト(2Dコライダ)
	**/
	private void OnTriggerEnter2D(Collider2D other) {
		if (_isTake) {
			return;
		}

		//取得済みに変更
		_isTake = true;

		//取得した時の処理
		uTestScene.takeStar(this);
	}
}
