/*
 * Keeps one player's lobby state and pushes it to the join and avatar controls attached to it.
 * Every property setter and both attach methods call updateMe, which sends the whole current state
 * to whichever controls are set; the public fields Ready, signedIn and Pressed change without a
 * push.
 */
using System;
using Brainimals.Quiz;
namespace Brainimals.GamePlay
{
    class Player
    {
        private int index = 0;
        private bool connected = false;
        private bool joined = false;
        public bool Ready = false;
        public bool signedIn = false;
        public bool Pressed = false;
        private bool bigButtonPad = false;

        private int avatar = 0;
        private String name = "";
        private float sensitivity;
        public float Sensitivity { get => sensitivity; set => sensitivity = value; }

        JoinControl joinC = null;
        AvaterControl avatarC = null;

        public Player(int myIndex)
        {
            index = myIndex;
            avatar = index;
            // Names are one-based, so index 0 becomes "Player1"; the avatar starts equal to the
            // index.
            name = "Player" + Convert.ToString(index+1);
            Sensitivity = 0;
             
        }

        public void JoinC(JoinControl join)
        {
            joinC = join;
            // Attaching a control pushes the current state at once, so the control shows the
            // player without waiting for a change.
            updateMe();
        }

        public void AvatarC(AvaterControl avatar)
        {
            avatarC = avatar;
            updateMe();
        }

        private void updateMe()
        {
            // A disconnected player cannot stay joined, so joined is cleared before anything is
            // sent.
            if (!connected)
            {
                joined = false;
            }

            if (joinC != null)
            {
                joinC.PlayerUpdate(connected, joined, signedIn, name, bigButtonPad);
            }

            if (avatarC !=null)
            {
                avatarC.PlayerUpdate(connected, joined, signedIn, name, bigButtonPad,avatar);
            }

        }

        public int Index
        {
            get { return index; }
        }
        public int Avatar
        {
            get { return avatar; }
            set { avatar = value;
                // Choosing another avatar takes back a Ready the player had given.
                Ready = false;
                updateMe();
            }
        }

        public String Name
        {
            get { return name; }
            set { name = value;
                // Setting a name counts as signing in.
                signedIn = true;
                updateMe();
            }
        }


        public bool Joined
        {
            get { return joined; }
            set { joined = value;
                updateMe();
            }
        }
        public bool Connected
        {
            get { return connected; }
            set
            {
                connected = value;
                updateMe();
            }
        }

        public bool BigButtonPad
        {
            get { return bigButtonPad; }
        }

    }
}
