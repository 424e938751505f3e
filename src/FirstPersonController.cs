using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>
    /// Walks the player with the Horizontal and Vertical axes and turns it with Mouse X; cover
    /// stops the walk.
    /// </summary>
    public class FirstPersonController : MonoBehaviour
    {
        public float WalkSpeed = 3f;
        public float TurnSpeed = 120f;
        public bool isMoving;
        public float jumpTimer;
        public bool goingToJump;
        private bool canWalk = true;
        private Player player;

        void Awake()
        {
            player = GetComponent<Player>();
        }

        void Update()
        {
            float turn = Input.GetAxis("Mouse X");
            player.isRotating = turn != 0;
            if (player.isRotating)
            {
                ForceRotation(new Vector3(0, transform.eulerAngles.y + turn * TurnSpeed * Time.deltaTime, 0));
            }

            Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            isMoving = canWalk && move.sqrMagnitude > 0;
            if (isMoving)
            {
                transform.position += transform.rotation * move * (WalkSpeed * Time.deltaTime);
            }
            player.animationCharacter.SetWalking(isMoving ? move : Vector3.zero);
        }

        /// <summary>
        /// In cover the player crouches and can't walk; firing from cover stands up.
        /// </summary>
        public void CoverLogic(Player.PlayerState state)
        {
            canWalk = state == Player.PlayerState.Normal;
            if (!canWalk)
            {
                ForceQuitMovement();
            }
            player.animationCharacter.SetCrouch(state == Player.PlayerState.InCover);
        }

        public void ForceQuitMovement()
        {
            isMoving = false;
            player.animationCharacter.SetWalking(Vector3.zero);
        }

        public void ForceRotation(Vector3 euler)
        {
            transform.rotation = Quaternion.Euler(0, euler.y, 0);
        }

        /// <summary>
        /// The body turns to the yaw and the camera to the pitch.
        /// </summary>
        public void AdjustRotation(Quaternion rotation, Vector3 euler)
        {
            ForceRotation(euler);
            player.mainCam.transform.localRotation = Quaternion.Euler(euler.x, 0, 0);
        }
    }
}
