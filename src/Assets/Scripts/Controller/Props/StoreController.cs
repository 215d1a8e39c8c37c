/*
 * Runs a shop slot that sells one prop. One frame after Start, it resolves the prop data from
 * Name, or asks StoreManager when Name is empty. It prices the prop at five times its Worth, shows
 * a price sprite and spawns the prop inactive. The prop's renderer is borrowed under the slot so
 * the prop stays visible while its object is inactive. When a Player with enough money enters the
 * trigger, it deducts and records the price, activates the prop, returns the renderer and destroys
 * the slot.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Json;
using Brivenex.AC.Manager;
using Brivenex.AC.Prop;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.Manager.Other;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Json.BuyProp;
using UnityEngine.Networking;
using Brivenex.AC.Message;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using System;
using Brivenex.AC.Foundation.Attribute;

namespace Brivenex.AC.Controller.Props {

    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(TextMesh))]
    [SupportSceneSerialize]
    public class StoreController : PropertyReceiver {

        /// <summary>
        /// Holds the spawned prop, kept inactive until the sale.
        /// </summary>
        private GameObject _propsInstance;
        /// <summary>
        /// The prop's renderer and its original parent are kept so the renderer can be handed back
        /// on purchase.
        /// </summary>
        private Renderer _propsRender;
        private Transform _propsRenderParent;
        public class PropNameProperty : PropertyData
        {
            public object JsonHelp { get; private set; }
            public PropNameProperty(string name, string dirType)
            {
                Name = name;
                Value =dirType;
            }
            /// <summary>
            /// Null values are ignored. An unserialized value that is not a string sets Name to
            /// null through as, which InitialStore then treats as empty.
            /// </summary>
            public override void LoadData()
            {
                StoreController warlockController_ = rece as StoreController;
                if (warlockController_&&Value!=null)
                {
                    if (!bSerialize)
                    {
                        warlockController_.Name = Value as String;
                        
                    }
                    else
                    {
                     
                       
                        warlockController_.Name = Value.ToString();
                        
                    }
                }
            }


        }




        public GameObject PropsInstance { get => _propsInstance; set => _propsInstance = value; }
        [HideInInspector, SerializeField]
        private GamePropBase _gamePropsData = null;
        [ExposeProperty]
        public GamePropBase PropsData { get => _gamePropsData; set => _gamePropsData = value; }
        /// <summary>
        /// Serialized, but InitialStore always recomputes it from the prop's Worth.
        /// </summary>
        [SerializeField]
        private int _price;
        private string _name;
        public string Name { get => _name; set => _name = value; }
        public int Price { get => _price; set => _price = value; }








        // Use this for initialization
        void Start()
        {
            StartCoroutine(InitialStore());
        }


        private IEnumerator InitialStore()
        {
            // Yielding a plain value resumes the coroutine on the next frame, so Name is read one
            // frame after Start.
            yield return 1;
            // With an empty Name, the store manager chooses the prop and its name is adopted. Two
            // fixed names map to the bomb and gold-coin zero data (argument 0), and any other name
            // is looked up in GamePropsManager.
            if (string.IsNullOrEmpty(Name))
            {
                PropsData = StoreManager.Instance.GetStoreGameProps();
                Name = PropsData.Name;
            }
            else if (Name.Equals("炸弹"))
            {
                _gamePropsData = GamePropsManager.Instance.GetZeroBombData(0);
            }
            else if (Name.Equals("金币"))
            {
                _gamePropsData = GamePropsManager.Instance.GetZeroGoldCoinData(0);
            }
            else
            {
                _gamePropsData = GamePropsManager.Instance.GetPropsByName(Name);
            }

            // The price is five times Worth, and zero Worth also costs 5: Worth 0 gives 5, Worth 2
            // gives 10 and Worth 3 gives 15.
            if (_gamePropsData.Worth == 0)
            {
                _price = 5;
            }
            else
            {
                _price = _gamePropsData.Worth * 5;
            }

            SpriteRenderer textrender = GetComponent<SpriteRenderer>();
            if (textrender != null)
            {
                // Only prices 5, 10 and 15 have a price texture loaded from Resources; any other
                // price leaves the sprite as it was.
                if (_price == 5)
                {
                    Texture2D tex = Resources.Load("Texture/UI/5") as Texture2D;
                    textrender.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                }
                else if (_price == 10)
                {
                    Texture2D tex = Resources.Load("Texture/UI/10") as Texture2D;
                    textrender.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                }
                else if (_price == 15)
                {
                    Texture2D tex = Resources.Load("Texture/UI/15") as Texture2D;
                    textrender.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                }

            }

            // The real prop is spawned now so its renderer can be shown, but it is deactivated
            // below until bought.
            _propsInstance = GameFactory.CreateGameProps(gameObject.transform.position, _gamePropsData);

            Renderer render = _propsInstance.GetComponentInChildren<Renderer>();
            _propsRender = render;
            _propsRenderParent = render.transform.parent;
            // Moving the renderer under this store keeps it drawn after its own object is
            // deactivated.
            render.transform.SetParent(transform);

            // The prop's collider takes this store's box shape and stays disabled, so only the
            // store's trigger reacts before the sale.
            BoxCollider collider = _propsInstance.GetComponent<BoxCollider>();
            collider.size = GetComponent<BoxCollider>().size;
            collider.center = GetComponent<BoxCollider>().center;
            collider.enabled = false;

            _propsInstance.SetActive(false);
        }

        void OnTriggerEnter(Collider other)
        {
            // Anything not tagged Player, lacking PlayerEquipPropsBehaviour, or holding less money
            // than the price is ignored. With 9 money against a price of 10, nothing is bought,
            // and the player can try again by re-entering.
            if (!other.tag.Equals("Player"))
            {
                return;
            }
            PlayerEquipPropsBehaviour equip = other.GetComponent<PlayerEquipPropsBehaviour>();
            if (equip == null)
            {
                return;
            }
            if (equip.Money < _price)
            {
                return;
            }
            // Deducts the price and records it as consumed money before handing over the prop.
            equip.Money -= _price;
            GameInfo.Instance.AddConsumeMoney(_price);
            _propsInstance.SetActive(true);
            _propsInstance.GetComponent<BoxCollider>().enabled = true;
            // The renderer goes back to its prop before the store is destroyed; left under the
            // store, it would be destroyed along with it.
            _propsRender.transform.SetParent(_propsRenderParent);
            Destroy(gameObject);
        }
        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // Only the name is saved; price and prop data are rebuilt from it in InitialStore.
            propertySet.addProperty(new PropNameProperty("PropName", Name));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Controller.Props.StoreController";
        }
    }
}
