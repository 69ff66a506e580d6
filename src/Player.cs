/*
 * Moves the candle player toward the point being pressed and drives its facing animation. While
 * the button is held, Update turns the pointer into a world target, picks the dominant axis to
 * choose one of four directions, and moves the player toward that target at runSpeed. The
 * enemyScan object is re-parented once and then follows the player each frame. FixedUpdate clears
 * the walk animation near the target, and collisions stop movement through StopPlayerMove.
 * StopPlayerMove, BehindLantern and FrontLantern are public and change the movement state, target
 * and depth from outside.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// プレイヤーの動きを管理するクラス
/// </summary>
public class Player : MonoBehaviour {

    //進行方向を管理するフィールド
    public enum MoveDirection
    {
        LEFT,
        RIGHT,
        UP,
        DOWN
    }

    //進行方向を格納するフィールド
    private MoveDirection moveDirection;
    Rigidbody2D rigid;
    //目的地
    Vector2 targetPoint;
    //走る速さ
    float runSpeed = 2.5f;

    // 向いている方向の変数
    bool isRight = true;
    bool isUp = true;

    // ステージ脱出直前に画面がタップされているかどうかの変数
    bool isMovable = true;
    float dirX;
    float dirY;

    // アニメーターの格納変数
    Animator candleAnim;
    Animator fireAnim;




    public GameObject gameOverText;
    public GameObject enemyScan;

    public GameObject fireAnimGo;

    public GameObject lanternPrefab;

    /// <summary>
    /// Counts frames while the button is held and is reset on release. A value above 10 counts as a
    /// long press: releasing then stops movement, and StopPlayerMove lets movement continue.
    /// </summary>
    int tapCount;

    /// <summary>
    /// This is the depth the player is moved to each frame. It starts at -4, and BehindLantern and
    /// FrontLantern change it to -1 or -3.
    /// </summary>
    float targetPosZ = -4f;





    void Start () {
        //各コンポーネントの取得
        rigid = GetComponent<Rigidbody2D>();
        candleAnim = GetComponent<Animator>();
        // Both fields get the same Animator component on this object, so parameters set through
        // either field go to one controller.
        fireAnim = GetComponent<Animator>();
        //プレイヤーの目的地を現在地に初期化
        targetPoint = transform.position;

        // エネミーサイト(追跡エネミー)をキャンドルと同じ親の子オブジェクトにする
        enemyScan.transform.SetParent(this.gameObject.transform.parent);
    }


    void Update () {

        // タップやクリックにアニメーションを繋げないようにする
        var eventSystem = EventSystem.current;
        // While any UI object is selected, the whole frame is skipped, including movement. This
        // keeps a button press from also steering the player.
        if (eventSystem != null && eventSystem.currentSelectedGameObject != null){ return; }


        //移動可能ならば移動関係の処理を実装
        if (Input.GetMouseButtonDown(0))
        {
            // A fresh press re-enables movement that a long-press release or a collision had
            // turned off.
            isMovable = true;
        }
        if (Input.GetMouseButton(0))
        {
            tapCount++;

            Vector3 mousePos = Input.mousePosition;
            // Only x and y survive because targetPoint is a Vector2; the depth used for movement
            // comes from targetPosZ instead.
            targetPoint = Camera.main.ScreenToWorldPoint(mousePos);

            // x座標とy座標の偏差の絶対値を求める
            float diffPointX = targetPoint.x - this.gameObject.transform.position.x;
            float diffPointY = targetPoint.y - this.gameObject.transform.position.y;
            float diffPointAbsoluteX = Mathf.Abs(diffPointX);
            float diffPointAbsoluteY = Mathf.Abs(diffPointY);

            // x座標の偏差の絶対値がy座標のそれより大きかった場合
            if (diffPointAbsoluteX > diffPointAbsoluteY)
            {
                print("call");

                // マウスがクリックされた点がプレイヤーの右側にあったら右モードへ, プレイヤーの左側にあったら左モードへ
                if (diffPointX > 0)
                {
                    dirX = 1;
                    dirY = 0;
                    
                    if (moveDirection != MoveDirection.RIGHT)
                    {
                        print("a");
                    }
                    // This runs on every held frame even when the direction is unchanged, so the
                    // animator flags are cleared and set again each time.
                    ChangeMoveDirection(MoveDirection.RIGHT);
                }
                else
                {
                    dirX = -1;
                    dirY = 0;

                    if (moveDirection != MoveDirection.LEFT)
                    {
                        print("b");
                    }
                    ChangeMoveDirection(MoveDirection.LEFT);
                }

            }

            // 逆の場合
            else
            {
                print("call");

                // マウスがクリックされた点がプレイヤーの上側にあったら上モードへ, プレイヤーの下側にあったら下モードへ
                if (diffPointY > 0)
                {
                    dirX = 0;
                    dirY = 1;
                    if (moveDirection != MoveDirection.UP)
                    {
                        print("c");
                    }
                    ChangeMoveDirection(MoveDirection.UP);
                }
                else
                {
                    dirX = 0;
                    dirY = -1;
                    if (moveDirection != MoveDirection.DOWN)
                    {
                        print("d");
                    }
                    ChangeMoveDirection(MoveDirection.DOWN);
                }
            }

            
        }

        //タップを放した時
        if (Input.GetMouseButtonUp(0))
        {
            //長押しの後なら移動を止める
            if (tapCount > 10)
            {
                // A release after more than 10 held frames stops the player where it is. A quick
                // tap leaves isMovable true, so the player keeps walking to the tapped point.
                isMovable = false;
                candleAnim.SetBool("isUp", false);
                candleAnim.SetBool("isDown", false);
                candleAnim.SetBool("isRight", false);
                candleAnim.SetBool("isLeft", false);
            }
            tapCount = 0;
        }

        // ぶつかっていない状態だったらプレイヤーを動かしエネミーサイト(追跡エネミー)を発生させる
        if (isMovable)
        {
            // The player moves toward the target at most runSpeed * deltaTime per frame and never
            // overshoots it. At 60 fps that is about 2.5 / 60 ≈ 0.042 units. z is also pulled
            // toward targetPosZ.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPoint.x, targetPoint.y, targetPosZ), runSpeed * Time.deltaTime);
            // enemyScan is given the player's position only while the player is allowed to move.
            enemyScan.transform.position = transform.position;
        }

        

    }

    /// <summary>
    /// Arrival is checked only on the axis of the current direction, so a leftover offset on the
    /// other axis does not keep the walk animation running.
    /// </summary>
    void FixedUpdate()
    {
        // プレイヤーが目的地に着いたらアニメーションを止める
        if (moveDirection == MoveDirection.RIGHT || moveDirection == MoveDirection.LEFT)
        {
            float diffPointAbsoluteX = Mathf.Abs(targetPoint.x - this.gameObject.transform.position.x);
            // Within 0.5 units counts as arrived, so the walk animation stops slightly before the
            // player reaches the exact point.
            if (diffPointAbsoluteX < 0.5f)
            {
                dirX = 0;
                dirY = 0;
                candleAnim.SetBool("isWalk", false);
            }
        }

        // プレイヤーが目的地に着いたらアニメーションを止める
        if (moveDirection == MoveDirection.UP || moveDirection == MoveDirection.DOWN)
        {
            float diffPointAbsoluteY = Mathf.Abs(targetPoint.y - this.gameObject.transform.position.y);
            if (diffPointAbsoluteY < 0.5f)
            {
                dirX = 0;
                dirY = 0;
                candleAnim.SetBool("isWalk", false);
            }
        }
    }

    /// <summary>
    /// オブジェクトに触れているときに呼ばれる
    /// </summary>
    /// <param name="col2d">col2d.</param>
    void OnTriggerStay2D(Collider2D col2d)
    {
        // OnTriggerStay2D runs on every physics step while the overlap lasts, so GameOver is
        // requested on each of those steps.
        if (col2d.tag == "Enemy")  //衝突したオブジェクトのタグがEnemyならば
        {
            GameManager gm = Singleton<GameManager>.Instance;
            gm.GameOver();
        }
    }
    void OnCollisionEnter2D(Collision2D col2d)
    {
        if (col2d.gameObject.tag == "Block")
        {
            Debug.Log("ぶつかった");
            // Hitting a "Block" collider stops movement and resets the target to the current
            // position.
            StopPlayerMove();
        }
    }

    /// <summary>
    /// 進行方向を変更する
    /// </summary>
    /// <param name="md">Md.</param>
    void ChangeMoveDirection(MoveDirection md)
    {
        // All four direction flags are cleared first, so after the switch exactly one of them is
        // true.
        candleAnim.SetBool("isUp", false);
        candleAnim.SetBool("isDown", false);
        candleAnim.SetBool("isRight", false);
        candleAnim.SetBool("isLeft", false);
        moveDirection = md;
        switch (md)
        {
            case MoveDirection.LEFT:
                
                candleAnim.SetBool("isLeft", true);
                break;
            case MoveDirection.RIGHT:
                
                candleAnim.SetBool("isRight", true);
                break;
            case MoveDirection.UP:
               
                candleAnim.SetBool("isUp", true);
                break;
            case MoveDirection.DOWN:
                
                candleAnim.SetBool("isDown", true);
                break;
        }

    }

    /// <summary>
    /// Stops the player and clears the direction animation. The current position becomes the new
    /// target so that movement does not jump when it resumes. TimeManager also calls this method.
    /// </summary>
    public void StopPlayerMove()
    {
        Debug.Log("止まります");
        isMovable = false;
        //当たった直後にボタンを放した時アニメーターを初期化する
        candleAnim.SetBool("isUp", false);
        candleAnim.SetBool("isDown", false);
        candleAnim.SetBool("isRight", false);
        candleAnim.SetBool("isLeft", false);
        //急にプレイヤーが動くのを防ぐために現在地を目的地に新しく設定する
        targetPoint = transform.position;
        // If the button is still held after more than 10 frames, movement is re-enabled at once.
        // The next held frame writes a new target, so the player keeps pressing toward the
        // pointer.
        if (tapCount > 10)
        {
            isMovable = true;
        }
    }

    /// <summary>
    /// Stores -1 in targetPosZ so that Update's MoveTowards keeps this depth. It writes -1 to the
    /// player's local z but to the flame object's world z.
    /// </summary>
    public void BehindLantern()
    {
        targetPosZ = -1f;

        Vector3 localNext = transform.localPosition;
        localNext.z = targetPosZ;
        transform.localPosition = localNext;

        Vector3 next = fireAnimGo.transform.position;
        next.z = targetPosZ;
        fireAnimGo.transform.position = next;
    }
    /// <summary>
    /// Same as BehindLantern, but the depth is -3.
    /// </summary>
    public void FrontLantern()
    {
        targetPosZ = -3f;

        Vector3 localNext = transform.localPosition;
        localNext.z = targetPosZ;
        transform.localPosition = localNext;

        Vector3 next = fireAnimGo.transform.position;
        next.z = targetPosZ;
        fireAnimGo.transform.position = next;
    }
}
