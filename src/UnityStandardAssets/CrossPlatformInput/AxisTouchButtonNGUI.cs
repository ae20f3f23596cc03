using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class AxisTouchButtonNGUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler         // The MonoBehaviour must implement the relevant interfaces
    {
        public string axisName = "Horizontal";                                                      // The name of the axis
        public float axisValue = 1;                                                                 // The axis that the value has
        public float responseSpeed = 3;                                                             // The speed at which the axis touch button responds
        public float returnToCentreSpeed = 3;                                                       // The speed at which the button will return to it's centre

        AxisTouchButtonNGUI m_PairedWith;                                                           // Which button this one is paired with
        CrossPlatformInputManager.VirtualAxis m_Axis;                                               // A reference to the virtual axis as it is in the cross platform input
        
        /// <summary>
        /// Buttons sharing an axisName share one virtual axis, so only the first enabled one
        /// registers it.
        /// </summary>
        void OnEnable()
        {
            if (!CrossPlatformInputManager.AxisExists(axisName))
            {
                // if the axis doesnt exist create a new one in the cross platform input
                m_Axis = new CrossPlatformInputManager.VirtualAxis(axisName);
                CrossPlatformInputManager.RegisterVirtualAxis(m_Axis);
            }
            else
            {
                m_Axis = CrossPlatformInputManager.VirtualAxisReference(axisName);
            }
            FindPairedButton();
        }


        /// <summary>
        /// Matches on axisName, so one button can pair with the other. When several match, the last
        /// one found wins.
        /// </summary>
        void FindPairedButton()
        {
            // find the other button witch which this button should be paired
            // (it should have the same axisName)
            var otherAxisButtons = FindObjectsOfType(typeof(AxisTouchButtonNGUI)) as AxisTouchButtonNGUI[];

            if (otherAxisButtons != null)
            {
                for (int i=0; i<otherAxisButtons.Length; i++)
                {
                    if (otherAxisButtons[i].axisName == axisName && otherAxisButtons[i] != this)
                    {
                        m_PairedWith = otherAxisButtons[i];
                    }
                }
            }
        }

        /// <summary>
        /// Removing the axis here also affects any paired button still using it.
        /// </summary>
        void OnDisable()
        {
            // The object is disabled so remove it from the cross platform input system
            m_Axis.Remove();
        }
        
        
        // These next two functions will cause the axis to move towards it's destination in big steps
        // they are used by the touch pad to indicate direction. The other mobile controls
        // add the axis directly with lots of smoothing, to make it analogue rather than digital
        public void OnPointerDown(PointerEventData data)
        {
            Move();
        }

        public void OnPointerUp(PointerEventData data)
        {
            Stop();
        }
        
                
        // added this to be able to use this script more simply on NGUI buttons
        // you simply need to add OnPress as a delegate 
        void OnPress(bool isPress)
        {
            if (isPress)
            {
                Move();
            }
            else
            {
                Stop();
            }
        }
        
        void Move()
        {
           
            // Retries the search in case the paired button was enabled after this one.
            if(m_PairedWith == null){
                FindPairedButton();
            }
            
            // Takes one step per call, not per frame. With responseSpeed 3 at 60 fps, each press
            // moves the axis by 0.05 towards axisValue.
            m_Axis.Update( Mathf.MoveTowards(m_Axis.GetValue, axisValue, responseSpeed*Time.deltaTime));
        }


        void Stop()
        {
            // Also one step per call, towards 0 at responseSpeed.
            m_Axis.Update(Mathf.MoveTowards(m_Axis.GetValue, 0, responseSpeed * Time.deltaTime));
        }
    }
}
