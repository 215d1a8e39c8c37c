/*
 * Physics-step movement for a character. Another service writes MoveDir; each fixed update this
 * coroutine turns it into rigidbody forces, or into a direct translation when no rigidbody was
 * given, and turns the character to face the dominant axis of travel. Begin and end move events
 * fire on transitions between still and moving, and model flags can invert the direction,
 * randomize it, or throttle how often the facing may change. A decaying extra acceleration starts
 * at the model's AccelSpeed and can be restored with ResetAccel.
 */
using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using UnityEngine;

namespace Brivenex.AC.Service.Move
{
    public class NormalMoveService : ICoroutineService, IMoveService
    {
        private readonly ICharBasicController _charBasic;
        private readonly MoveModel _data;
        private readonly ITransformService _transformService;
        private readonly Rigidbody _rigidbody;
        private Vector3 _lastMoveDir;
        private Vector3 _moveDir;
        private float _accelSpeed;

        private bool _canMove = true;
        public event EventHandler OnCanMoveChanged;
        public event EventHandler OnBeginMoved;
        public event EventHandler OnEndMoved;
        /// <summary>
        /// 是否可以移动
        /// </summary>
        /// <value>
        /// true可以移动，false不可以移动
        /// </value>
        public bool CanRun
        {
            get { return _canMove; }
            set
            {
                // OnCanMoveChanged fires only when the value actually changes; setting the same
                // value again raises nothing.
                var b = value != _canMove;
                if (b)
                {
                    _canMove = value;
                    if (OnCanMoveChanged != null)
                    {
                        OnCanMoveChanged(this, System.EventArgs.Empty);
                    }
                }
            }
        }

        public MoveModel Data { get { return _data; } }

        /// <summary>
        /// IsMove reads the requested MoveDir, not the direction after inversion or randomizing.
        /// </summary>
        public bool IsMove { get { return MoveDir != Vector3.zero; } }

        public Vector3 LastMoveDir
        {
            get { return _lastMoveDir; }
        }

        public Vector3 MoveDir
        {
            get
            {
                return _moveDir;
            }
            set
            {
                _moveDir = value;
            }
        }
        /// <summary>
        /// Countdown for DelayChangeDelay; starting at 1, the first facing change there happens
        /// after about a second of moving.
        /// </summary>
        private  float _leftTimeBlock = 1;

        public NormalMoveService(ICharBasicController charbasic, MoveModel movedata, ITransformService transformService, Rigidbody rigidbody)
        {
            _charBasic = charbasic;
            _data = movedata;
            _transformService = transformService;
            _accelSpeed = _data.AccelSpeed;
            _rigidbody = rigidbody;
        }

        public void ResetAccel()
        {
            _accelSpeed = Data.AccelSpeed;
        }

        public void Move()
        {
            // Events are raised before this step updates _lastMoveDir, so they compare the
            // previous step's direction with the new request.
            RaiseMoveEvent();
            if (Data.IsTimeBlockDirSet)
            {
                DelayChangeDelay(MoveDir);
            }
            else
            {
                UpdateMovement(MoveDir);
            }

        }

        private void UpdateMovement(Vector3 dir)
        {
            if (_data.InvertMove)
            {
                // Inversion only flips the direction; the speed and the facing logic below use the
                // flipped vector.
                dir *= -1;
            }
            if (_data.RandomMove)
            {
                // Random mode discards the requested direction, translates directly by twice the
                // random vector scaled by delta time and sets facing, and the same random vector
                // then also drives the regular movement below.
                dir = new Vector3(UnityEngine.Random.Range(3, -5), UnityEngine.Random.Range(2, -3), 0);
                Vector3 result = dir * 2 * Timer.Instance.DeltaTime;
                _transformService.Translate(result);
                if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
                {
                    if (dir.x > 0)
                    {
                        _charBasic.SetDir(DirectionType.Right);
                    }
                    else if (dir.x < 0)
                    {
                        _charBasic.SetDir(DirectionType.Left);
                    }
                }
                else
                {
                    if (dir.y > 0)
                    {
                        _charBasic.SetDir(DirectionType.Up);
                    }
                    else if (dir.y < 0)
                    {
                        _charBasic.SetDir(DirectionType.Down);
                    }
                }
            }

            var result1 = dir * _data.MoveSpeed * Timer.Instance.DeltaTime;
            if (_rigidbody != null)
            {
                // VelocityChange adds straight to velocity regardless of mass, while the second
                // force adds the decaying acceleration along dir.
                _rigidbody.AddForce(result1 * 24, ForceMode.VelocityChange);
                _rigidbody.AddForce(_accelSpeed * dir, ForceMode.Acceleration);
                // The boost drops by the rigidbody drag each step and is clamped once it is no
                // longer positive: AccelSpeed 10 with drag 3 applies 10, 7, 4, 1, then -2, and is
                // 0 from then on.
                if (_accelSpeed > 0)
                {
                    _accelSpeed -= _rigidbody.drag;
                }
                else
                {
                    _accelSpeed = 0;
                }
            }
            else
            {
                _transformService.Translate(result1);
            }

            if (IsMove)
            {
                // Facing follows the larger component, and ties go to the vertical branch: (1,1)
                // faces Up and (-2,1) faces Left.
                if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
                {
                    if (dir.x > 0)
                    {
                        _charBasic.SetDir(DirectionType.Right);
                    }
                    else if (dir.x < 0)
                    {
                        _charBasic.SetDir(DirectionType.Left);
                    }
                }
                else
                {
                    if (dir.y > 0)
                    {
                        _charBasic.SetDir(DirectionType.Up);
                    }
                    else if (dir.y < 0)
                    {
                        _charBasic.SetDir(DirectionType.Down);
                    }
                }



            }
            else
            {
                // When standing still only a Player-tagged character is turned to face Down;
                // others keep their facing.
                if (_charBasic.Tag.Equals("Player")) //player inc
                    _charBasic.SetDir(DirectionType.Down);

            }
            // Storing the processed direction lets RaiseMoveEvent detect the next start or stop.
            _lastMoveDir = dir;
        }

        /// <summary>
        /// 更新移动
        /// </summary>
        /// <param name="dir">移动方向</param>
        private void DelayChangeDelay(Vector3 dir)
        {
            if (_data.InvertMove)
            {
                dir *= -1;
            }

            // Movement here is applied every step exactly as in UpdateMovement; only facing
            // changes are throttled, and random mode is not applied.
            var result = dir * _data.MoveSpeed * Timer.Instance.DeltaTime;
            if (_rigidbody != null)
            {
                _rigidbody.AddForce(result * 24, ForceMode.VelocityChange);
                _rigidbody.AddForce(_accelSpeed * dir, ForceMode.Acceleration);
                if (_accelSpeed > 0)
                {
                    _accelSpeed -= _rigidbody.drag;
                }
                else
                {
                    _accelSpeed = 0;
                }
            }
            else
            {
                _transformService.Translate(result);
            }

            if (IsMove)
            {
                // This countdown uses Unity's Time.deltaTime rather than the game Timer, and it
                // only runs while moving, so standing still holds it.
                _leftTimeBlock -= Time.deltaTime;
                if (_leftTimeBlock <= 0)
                {
                    if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
                    {
                        if (dir.x > 0)
                        {
                            _charBasic.SetDir(DirectionType.Right);
                        }
                        else if (dir.x < 0)
                        {
                            _charBasic.SetDir(DirectionType.Left);
                        }
                    }
                    else
                    {
                        if (dir.y > 0)
                        {
                            _charBasic.SetDir(DirectionType.Up);
                        }
                        else if (dir.y < 0)
                        {
                            _charBasic.SetDir(DirectionType.Down);
                        }
                    }
                    // With TimerBlockDirSet 0.5 the facing can change at most once every half
                    // second of movement.
                    _leftTimeBlock = Data.TimerBlockDirSet;
                }


            }
            else
            {

                if (_charBasic.Tag.Equals("Player")) //player inc
                    _charBasic.SetDir(DirectionType.Down);
            }
            _lastMoveDir = dir;
        }

        public IEnumerator ExecuteCoroutine()
        {
            while (true)
            {
                if (!CanRun)
                {
                    // Waiting for the fixed update keeps each Move call in step with physics, one
                    // per physics step.
                    yield return new WaitForFixedUpdate();
                    continue;
                }
                Move();
                yield return new WaitForFixedUpdate();
            }
        }

        private void RaiseMoveEvent()
        {
            if(_lastMoveDir == Vector3.zero && MoveDir != Vector3.zero)
            {
                if(OnBeginMoved != null)
                {
                    OnBeginMoved(this, System.EventArgs.Empty);
                }
            }
            if (_lastMoveDir != Vector3.zero && MoveDir == Vector3.zero)
            {
                if(OnEndMoved != null)
                {
                    OnEndMoved(this, System.EventArgs.Empty);
                }
            }
        }
    }
}
