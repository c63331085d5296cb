/*
 * Holds one player's connection, join, sign-in, ready and naming state, and pushes every relevant
 * change to an attached join control and avatar control through updateMe. The setters for Avatar,
 * Name, Nick, Joined and Connected, and attaching either control, each end by calling updateMe, so
 * the controls stay in step with the fields. Reset and the SignedIn setter change fields without
 * notifying. The displayed name is resolved by PublicName: nick first, then the signed-in name
 * while connected, then a numbered default.
 */
using System;
using System.Collections.Generic;

namespace Game1.GamePlay
{
    class Player
    {
        int index = 0;
        bool connected = false;
        bool joined = false;
        public bool Ready = false;
        bool signedIn = false;
        public bool Pressed = false;
        public bool ChangedName = false;
        public bool Live = false;
        bool bigButtonPad = false;
        float sensitivity;

        public bool SignedIn
        {
            get 
            {
                return signedIn;
            }
            set
            {
                signedIn = value;
                // Signing out clears the name, so PublicName falls back to the numbered default.
                if (signedIn == false)
                    name = "";
            }
        }

        /// <summary>
        /// Connected, the name, the nick and the avatar survive a reset, and no control is
        /// notified.
        /// </summary>
        public void Reset()
        {
            joined = false;
            Ready = false;
            signedIn = false;
            Pressed = false;
        }

        public int Index
        {
            get { return index; }
        }
        int avatar = 0;
        public int Avatar
        {
            get { return avatar; }
            // Choosing a new avatar clears Ready, so the player must confirm again.
            set { avatar = value; Ready = false;  updateMe(); }
        }
        string name = "";
        string nick = "";

        public float Sensitivity
        {
            get => sensitivity;
            set => sensitivity = value;
        }

        bool highRes = false;
        /// <summary>
        /// Without highRes, names over 10 characters keep their first character and everything from
        /// the ninth on, plus "...". For example, "ABCDEFGHIJKL" becomes "AIJKL...".
        /// </summary>
        public string PublicNameShorted()
        {
            string s = PublicName();
            if(!highRes)
            { 
                if (s.Length > 10)
                {
                    s = s.Remove(1, 7) + "...";
                }
            }
            return s;
        }

        public string PublicName()
        {
          
            if (nick != "")
            {
                return nick;
            }
            // A stored name is only shown while connected. Otherwise, for index 2, the result is
            // "Player3".
            if (name != "" && connected)
            {
                return name;
            }

            return "Player"+ System.Convert.ToString(index + 1);
        }

        public Player(int myIndex, bool highres)
        {
            highRes = highres;
            index = myIndex;
            // The default avatar matches the slot index, and the default name is the same numbered
            // form as PublicName's fallback.
            avatar = index;
            name = "Player" + System.Convert.ToString(index + 1);
            Sensitivity = 0;
        }
        public string Name
        {
            get { return name; }
            set 
            {
                name = value;
                // Assigning a name marks the player as signed in.
                signedIn = true;
                updateMe();
            }
        }
        public string Nick
        {
            get { return nick; }
            set 
            {
                // A nick equal to the name is stored as empty, so PublicName then uses the name
                // while connected.
                if (value == name)
                    nick = "";
                else
                    nick = value;

                updateMe();
            }
        }

        public bool Joined
        {
            get { return joined; }
            set { joined = value; updateMe(); }
        }
        public bool Connected
        {
            get { return connected; }
            set { connected = value; updateMe(); }
        }
        public bool BigButtonPad
        {
            get { return bigButtonPad; }
            set { bigButtonPad = value; }
        }

        Quiz.JoinControl joinC = null;
        Quiz.AvaterControl avatarC = null;
        public void JoinC(Quiz.JoinControl join)
        {
            
            joinC = join;
            updateMe();
        }
        public void AvatarC(Quiz.AvaterControl avatar)
        {

            avatarC = avatar;
            updateMe();
        }

        public void updateMe()
        {
            // A disconnected player can never stay joined, and this runs before the controls are
            // told.
            if (!connected)
                joined = false;

            if (joinC != null)
            {
                
                // The join control gets the shortened public name, while the avatar control below
                // gets the raw name and the avatar.
                joinC.PlayerUpdate(connected, joined, signedIn, PublicNameShorted(), bigButtonPad);
            }

            if(avatarC != null)
            {
                avatarC.PlayerUpdate(connected, joined, signedIn, name, bigButtonPad, avatar);
            }

        }


        
    }
}
