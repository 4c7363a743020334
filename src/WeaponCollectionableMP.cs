/*
 * Runs a weapon pickup box. On entry by this client's own kart, it hides the box on all clients
 * for five seconds and gives the kart a random weapon weighted by its race position. playerCar
 * comes from the multiplayer or single-player start script depending on Singleton.isMultiplayer.
 */
using UnityEngine;

public class WeaponCollectionableMP : MonoBehaviour
{
    private float reactivateTime = 5f;

    private GameObject playerCar;
    private PhotonView photonView;

    void Start()
    {
        photonView = GetComponent<PhotonView>();

        if (Singleton.isMultiplayer)
        {
            playerCar = GameObject.Find("Start").GetComponent<StartLevelMP>().PlayerCar;
        } else
        {
            playerCar = GameObject.Find("Start").GetComponent<StartLevel>().PlayerCar;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("KartCollider") && other.GetType() == typeof(BoxCollider))
        {
            GameObject target = other.transform.root.gameObject;
            // Position is read for every kart that enters, though it is only used for playerCar.
            int tempPosition = target.GetComponent<PlayerPositioner>().tempPosition;
            // Random.Range with floats includes both ends, so 1.0 can occur; it falls to the last
            // branch of each case.
            float kartProb = UnityEngine.Random.Range(0f, 1.0f);

            // Karts other than this client's playerCar get neither a weapon nor hide the box here.
            if (target == playerCar)
            {
                // PhotonTargets.All includes this client, so the box hides locally too.
                photonView.RPC("HideRender", PhotonTargets.All);
            }
            
            if (target == playerCar)
            {
                // Cumulative thresholds give the odds; positions outside 1 to 8 match no case, so
                // the box hides but no weapon is given.
                switch (tempPosition)
                {
                    // Position 1: BOOM 50%, GloboFalso 16%, TNT 16%, LataAceite 18%.
                    case 1:
                        if (kartProb <= 0.5f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.BOOM);
                        }
                        else if (kartProb <= 0.66f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.GloboFalso);
                        }
                        else if (kartProb <= 0.82f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.TNT);
                        }
                        else
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.LataAceite);
                        }
                        break;
                    // Positions 2 and 3: Pintura 15%, Tirachinas 25%, Tornado 10%, GloboFalso 16%,
                    // LataAceite 16%, Turbo 8%, TNT 10%; for example, 0.6 falls between 0.5 and
                    // 0.66 and gives GloboFalso.
                    case 2:
                    case 3:
                        if (kartProb <= 0.15f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Pintura);
                        }
                        else if (kartProb <= 0.40f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Tirachinas);
                        }
                        else if (kartProb <= 0.50f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Tornado);
                        }
                        else if (kartProb <= 0.66f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.GloboFalso);
                        }
                        else if (kartProb <= 0.82f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.LataAceite);
                        }
                        else if (kartProb <= 0.9f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Turbo);
                        }
                        else
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.TNT);
                        }

                        break;
                    // Positions 4 to 6: Pintura 10%, Tirachinas 20%, TurboDoble 5%, Tornado 20%,
                    // TNT 20%, Turbo 25%.
                    case 4:
                    case 5:
                    case 6:
                        if (kartProb <= 0.1f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Pintura);
                        }
                        else if (kartProb <= 0.3f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Tirachinas);
                        }
                        else if (kartProb <= 0.35f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.TurboDoble);
                        }
                        else if (kartProb <= 0.55f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Tornado);
                        }
                        else if (kartProb <= 0.75f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.TNT);
                        }
                        else
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Turbo);
                        }
                        break;
                    // Positions 7 and 8: Turbo 15%, Tornado 30%, Tirachinas 25%, TurboDoble 30%.
                    case 7:
                    case 8:
                        if (kartProb <= 0.15f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Turbo);
                        }
                        else if (kartProb <= 0.45f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Tornado);
                        }
                        else if (kartProb <= 0.70f)
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.Tirachinas);
                        }
                        else
                        {
                            target.SendMessage("AssignWeapon", KartWeaponMP.weaponTypes.TurboDoble);
                        }

                        break;
                }
            }
        }
    }

    /// <summary>
    /// Turning off the SphereCollider as well as the renderer stops the box from being collected
    /// again until ShowRender runs reactivateTime (5) seconds later.
    /// </summary>
    [RPC]
    void HideRender()
    {
        renderer.enabled = false;
        gameObject.GetComponent<SphereCollider>().enabled = false;
        Invoke("ShowRender", reactivateTime);
    }

    /// <summary>
    /// Each client schedules this itself when it receives HideRender, so it needs no RPC of its
    /// own.
    /// </summary>
    void ShowRender()
    {
        renderer.enabled = true;
        gameObject.GetComponent<SphereCollider>().enabled = true;
    }
}
