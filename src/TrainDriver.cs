using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.UI;

public class TrainDriver : MonoBehaviour
{
    internal Transform waypointsFather1;
    internal Transform waypointsFather2;
    internal Transform waypointsFather3;
    public Transform[] locomotives;
    public Locomotive[] locomotivesScript;
    [HideInInspector]
    public Transform[] waypoints;
    [HideInInspector]
    public int[] currentWaypoint;
    internal List<Vector3[]> housePosition;
    internal List<Quaternion[]> houseRotation;
    internal List<int[]> houseWaypoints;
    internal int[] arrayControl;

    internal float turnSpeed = 1f;
    internal float speed = 5f;
    internal bool stop;
    internal bool end;
    internal bool turnSkip;

    internal int housesToDrive;

    public bool extraHouse;
    internal RouletteManager roulette;
    internal GameObject[] tempCameras;
    private int currentTempCamera;
    internal QuizManager quiz;

    internal int currentHouse;
    public int lastQuizHouse = -1;
    public Transform lastPinPosition;

    // Use this for initialization
    void Start()
    {
        // Route order is the children of father1, then father2, then father3. Every index into
        // waypoints depends on this order.
        waypoints = new Transform[waypointsFather1.childCount+waypointsFather2.childCount+waypointsFather3.childCount];
        //Pido los hijos del gameobject waypoints y los guardo en un array
        int cont = 0;
        foreach (Transform child in waypointsFather1)
        {
            waypoints[cont] = child;
            cont++;
        }

        foreach (Transform child in waypointsFather2)
        {
            waypoints[cont] = child;
            cont++;
        }

        foreach (Transform child in waypointsFather3)
        {
            waypoints[cont] = child;
            cont++;
        }

        currentWaypoint = new int[locomotives.Length];
        housePosition = new List<Vector3[]>();
        houseRotation = new List<Quaternion[]>();
        houseWaypoints = new List<int[]>();
        // Indexed by waypoint number, so the route must hold fewer than 5000 waypoints. A 1 marks
        // a house whose snapshot is already stored, so driving past it again after ReturnXHouses
        // adds no duplicate entry.
        arrayControl = new int[5000];
    }

    public void ReturnXHouses (int x)
    {
        GameObject house = waypoints[currentWaypoint[0]].gameObject;
        for (int i = 0; i < x; i++)
        {
            // Returns null when fewer than x houses lie behind, and the next pass then throws.
            house = FindPreviousHouse(house);
        }

        // This index is the count of house waypoints before this one on the route. It matches the
        // snapshot lists only because snapshots are added in route order, once per house.
        var houseArrayIndex = GetHouseIndex(house);
        var houseWaypointIndex = GetWaypointIndex(house);

        // Requires the house to sit at waypoint index 20 or later.
        lastPinPosition = waypoints[houseWaypointIndex - 20];
        currentHouse -= x;

        for (int i=0; i < locomotives.Length; i++)
        {
            currentWaypoint[i] = houseWaypoints[houseArrayIndex][i];
            locomotives[i].position = housePosition[houseArrayIndex][i];
            locomotives[i].rotation = houseRotation[houseArrayIndex][i];
        }

        // Snapshots are taken when the lead arrives, while its index still points at the house
        // and each car's at the waypoint it has not reached yet. Advancing the lead alone
        // restores the same state FixedUpdate leaves after saving.
        NextWaypoint(0);
    }

    public int GetHouseIndex (GameObject house)
    {
        int index = 0;
        PathInfo pathInfo = waypoints[0].GetComponent<PathInfo>();

        // A waypoint without next is never compared, so asking for the last one returns -1.
        while (pathInfo.next != null)
        {
            if (pathInfo.gameObject == house)
            {
                return index;
            } else if (pathInfo.house != null)
            {
                index++;
            }

            pathInfo = pathInfo.next.GetComponent<PathInfo>();
        }

        return -1;
    }

    public int GetWaypointIndex (GameObject house)
    {
        for (int i = 0; i < waypoints.Length; i++)
        {
            if (waypoints[i].gameObject == house)
            {
                return i;
            }
        }

        return -1;
    }

    public GameObject FindPreviousHouse (GameObject from)
    {
        // The starting waypoint itself is skipped. Returns the nearest earlier house, or null if
        // none.
        PathInfo pathInfo = from.GetComponent<PathInfo>();

        while (pathInfo.prev != null)
        {
            if (pathInfo.prev.GetComponent<PathInfo>().house != null)
            {
                return pathInfo.prev;
            }

            pathInfo = pathInfo.prev.GetComponent<PathInfo>();
        }

        return null;
    }

    void FixedUpdate()
    {
        if (!stop && housesToDrive > 0)
        {
            for (int i = 0; i < locomotives.Length; i++)
            {
                Transform current = locomotives[i];
                float step = speed * Time.deltaTime; // Esto asegura que el tren se mueva a la misma velocidad sin importar los fps
                Quaternion q = Quaternion.LookRotation(waypoints[currentWaypoint[i]].position - current.position, Vector3.up);
                current.rotation = Quaternion.Lerp(current.rotation, q, Time.deltaTime * turnSpeed * 1.5f);
                current.position = Vector3.MoveTowards(current.position, waypoints[currentWaypoint[i]].position, step);
                // Each locomotive arrives independently within 0.1 units of its own target.
                if (Vector3.Distance(current.position, waypoints[currentWaypoint[i]].position) < 0.1f)
                {
                    //Actualizamos la barra de progreso
                    GameManager.Instance.cronometerManager.progress = currentWaypoint[0] * 100 / (waypoints.Length - 1) * 0.01f;

                    // Any locomotive that reaches the last waypoint ends the run. NextWaypoint has
                    // no bound of its own and relies on this check.
                    if (currentWaypoint[i] < waypoints.Length - 1)
                    {
                        // Only the lead locomotive drives game logic; the cars just follow their
                        // own waypoint indices.
                        if (i==0)
                        {
                            //Actualizamos la casa actual
                            if (waypoints[currentWaypoint[i]].GetComponent<PathInfo>().houseNumber > 0)
                            {
                                currentHouse = waypoints[currentWaypoint[i]].GetComponent<PathInfo>().houseNumber;
                                GameManager.Instance.houseIndicatorManager.UpdateIndicators();
                            }

                            //Actualizamos si hemos parado o no en una casa
                            if (waypoints[currentWaypoint[i]].childCount > 0)
                            {
                                lastPinPosition = waypoints[currentWaypoint[i]];
                            }

                            //Actualizamos si hemos parado en una casa con pregunta
                            if (waypoints[currentWaypoint[i]].GetComponent<PathInfo>().quizId > 0)
                            {
                                lastQuizHouse = waypoints[currentWaypoint[i]].GetComponent<PathInfo>().quizId;
                            }
                        }

                        if (waypoints[currentWaypoint[i]].GetComponent<PathInfo>().quizId > 0 && i == 0)
                        {
                            // The quiz stops the train before the house check below, so this
                            // waypoint is neither saved nor counted in housesToDrive.
                            if (housesToDrive == 1 || GameManager.Instance.GameMode == GameManager.CompleteGameMode)
                            {
                                GameManager.Instance.soundManager.StopSound("trainLoop");
                                quiz.LoadQuiz(waypoints[currentWaypoint[i]].GetComponent<PathInfo>(), this);
                                stop = true;
                                NextWaypoint(i);
                                continue;
                            }
                        }

                        if (waypoints[currentWaypoint[i]].GetComponent<PathInfo>().house != null && i==0)
                        {
                            //Guardamos la pos y rot de los trenes (nuestra copia de seguridad de la casa)
                            Vector3[] housePositionArray = new Vector3[locomotives.Length];
                            Quaternion[] houseRotationArray = new Quaternion[locomotives.Length];
                            int[] arrayWaypoints = new int[locomotives.Length];
                            for (int j = 0; j < locomotives.Length; j++)
                            {
                                arrayWaypoints[j] = currentWaypoint[j];
                                housePositionArray[j] = locomotives[j].position;
                                houseRotationArray[j] = locomotives[j].rotation;
                            }

                            if (arrayControl[currentWaypoint[i]] != 1)
                            {
                                arrayControl[currentWaypoint[i]] = 1;
                                houseWaypoints.Add(arrayWaypoints);
                                housePosition.Add(housePositionArray);
                                houseRotation.Add(houseRotationArray);
                            }

                            housesToDrive--;
                            GameManager.Instance.soundManager.Play("nextHouse", false);

                            // The decrement above has just counted this house, so zero means the
                            // move ends here.
                            if (housesToDrive == 0) //GAME CONTROL 1ª PARTE - Si llegamos a una casa sin pregunta -> fin del turno
                            {
                                if (currentWaypoint[i] == 163)
                                {
                                    if (GameManager.Instance.GameMode == GameManager.FastGameMode)
                                    {
                                        GameManager.Instance.soundManager.StopSound("trainLoop");
                                    }
                                    roulette.gameObject.SetActive(true);
                                    roulette.Show();
                                    NextWaypoint(i);
                                }
                                else
                                {
                                    GameManager.Instance.soundManager.StopSound("trainLoop");
                                    //Aquí se hace el pop-up de you waited in an empty banana
                                    
                                    GameManager.Instance.emptyHousePopupManager.ShowPopup();
                                    NextWaypoint(i);
                                }
                            }
                            //GAME CONTROL 2ª PARTE - Si llegamos a una casa con pregunta -> arrancamos la pregunta
                            else if (GameManager.Instance.GameMode == GameManager.CompleteGameMode)
                            {
                                //Aquí se hace el pop-up de you got a question
                                if (waypoints[currentWaypoint[i]].GetComponent<PathInfo>().quizId > 0)
                                {
                                    GameManager.Instance.soundManager.StopSound("trainLoop");
                                    // Zeroing the count ends the move; FixedUpdate stops without
                                    // setting stop.
                                    housesToDrive = 0;
                                    quiz.LoadQuiz(waypoints[currentWaypoint[i]].GetComponent<PathInfo>(), this);
                                    NextWaypoint(i);
                                }
                                else
                                {
                                    NextWaypoint(i);
                                }
                            }
                            else
                            {
                                NextWaypoint(i);
                            }
                        }
                        else
                        {
                            NextWaypoint(i);
                        }
                    }
                    else
                    {
                        // Nuestro tren ha llegado al final!! PROGRESS BAR
                        Debug.Log("END!!!");

                        end = true;
                        stop = true;

                        // Post-increment: this player takes the counter's current value, and the
                        // next finisher gets one more.
                        GameManager.Instance.players[GameManager.Instance.currentPlayer].finishOrder = GameManager.Instance.finishOrderCounter++;

                        GameManager.Instance.soundManager.StopSound("trainLoop");
                        GameManager.Instance.TurnEnded();
                    }
                }
            }
        }
    }

    public void NextWaypoint(int i)
    {
        currentWaypoint[i]++;
    }

    private void ChangeTempCamera()
    {
        // Out-of-range indices wrap to the other end. Needs at least one camera, and exactly one
        // is left active.
        if (currentTempCamera < 0)
        {
            currentTempCamera = tempCameras.Length - 1;
        }
        else if (currentTempCamera >= tempCameras.Length)
        {
            currentTempCamera = 0;
        }

        foreach (GameObject go in tempCameras)
        {
            go.SetActive(false);
        }
        tempCameras[currentTempCamera].SetActive(true);
    }

    /// <summary>
    /// Gets the current waypoint index for the driver.
    /// Returns -1 if waypoints are not initialized.
    /// </summary>
    public int GetCurrentWaypointIndex()
    {
        if (currentWaypoint != null)
        {
            // Reports the lead locomotive only.
            return currentWaypoint[0];
        }
        return -1;
    }

    /// <summary>
    /// Gets the current waypoint transform for the driver.
    /// Returns null if waypoints are not initialized.
    /// </summary>
    public Transform GetCurrentWaypoint()
    {
        if (waypoints == null || waypoints.Length == 0 || currentWaypoint == null)
        {
            return null;
        }
        return waypoints[currentWaypoint[0]];
    }

    /// <summary>
    /// This function returns the relative position (direction and magnitude) respect the player of the transform inside the parameter. The return will be between -1 and 1.
    /// Example with a camera: if the camera is behind us the return is -1. If the camera is behind us and a little bit at right, the return is -0.8.
    /// </summary>
    public static float GetRelativePositionX(Transform transf1, Transform transf2)
    {
        Vector3 relative = transf1.InverseTransformPoint(transf2.position);
        // Gives the x part of the unit direction from transf1 to transf2 in transf1's local space.
        // Directly right gives 1, left -1, ahead or behind 0. Equal positions give NaN.
        return relative.x / relative.magnitude;
    }

    internal void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
