/*
 * Gates the parent portal's BoxCollider by what is inside this object's own trigger area. The
 * portal collider starts disabled. It is switched on when something enters the area and off again
 * when something leaves. Matching events are raised for subscribers. The very first entry does
 * nothing; only after an exit does an entry raise the event and enable the portal.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using System;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Gate
{
    public class PGEntranceDetectionBehaviour : PropertyReceiver
    {
       

        public event EventHandler OnEnterAreaeed;
        public event EventHandler OnExitrAreaeed;

        PortalGateBehaviour _portalGateBehaviour;

        /// <summary>
        /// Stays true until the first OnTriggerExit, and while it is true an entry neither raises
        /// OnEnterAreaeed nor enables the portal collider.
        /// </summary>
        private bool _isFirst = true;



        void Start()
        {
            _portalGateBehaviour = GetComponentInParent<PortalGateBehaviour>();
            if (_portalGateBehaviour != null)
            {
                _portalGateBehaviour.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (!_isFirst)
            {
                OnEnterAreaeedEvent();
                _portalGateBehaviour.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }

        void OnTriggerExit(Collider other)
        {
            OnExitrAreaeedEvent();
            _isFirst = false;
            _portalGateBehaviour.gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        void OnEnterAreaeedEvent()
        {
            if (OnEnterAreaeed != null)
            {
                OnEnterAreaeed(gameObject, System.EventArgs.Empty); 
            }
        }

        void OnExitrAreaeedEvent()
        {
            if (OnExitrAreaeed != null)
            {
                OnExitrAreaeed(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
