/*
 * Holds three integer image indices for the head, upper body and legs, each behind a plain get/set
 * property that stores any value without range checks.
 */
using UnityEngine;

public class RandomImgAttribute {
        private int headImgIndex;

        public int HeadImgIndex
        {
            get { return headImgIndex; }
            set { headImgIndex = value; }
        }

        private int upperBodyImgIndex;

        public int UpperBodyImgIndex
        {
            get { return upperBodyImgIndex; }
            set { upperBodyImgIndex = value; }
        }

        private int legImgIndex;

        public int LegImgIndex
        {
            get { return legImgIndex; }
            set { legImgIndex = value; }
        }
    
}
