// Stand-in for the iRDS racing package: a plain racing model, not iRDS itself. Cars run along a
// closed loop of waypoints with a 3 s countdown, laps, race order, finish, wrong way and respawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IRDSWPManager : MonoBehaviour
{
    public List<Vector3> waypoints = new List<Vector3>();
    float[] along;

    // Distance along the loop at each waypoint; the last entry is the lap length.
    internal float[] Along()
    {
        if (along != null) return along;
        along = new float[waypoints.Count + 1];
        for (int i = 0; i < waypoints.Count; i++)
            along[i + 1] = along[i] + Length(waypoints[(i + 1) % waypoints.Count] - waypoints[i]);
        return along;
    }

    internal float lapLength => Along()[waypoints.Count];

    internal int WaypointAt(float lapDistance)
    {
        int index = 0;
        while (index + 1 < waypoints.Count && Along()[index + 1] <= lapDistance) index++;
        return index;
    }

    // The point at this distance along the track, moved sideways, and the track's heading there.
    internal Vector3 Point(float distance, float side, out float yaw)
    {
        float d = (distance % lapLength + lapLength) % lapLength;
        int i = WaypointAt(d);
        Vector3 from = waypoints[i], to = waypoints[(i + 1) % waypoints.Count];
        Vector3 dir = (to - from) * (1 / Length(to - from));
        yaw = (float)(Math.Atan2(dir.x, dir.z) * 180 / Math.PI);
        return from + dir * (d - Along()[i]) + new Vector3(dir.z, 0, -dir.x) * side;
    }

    static float Length(Vector3 v) => (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
}

public class IRDSCarControllInput : MonoBehaviour
{
    public float topSpeedLimit = 50;
    internal float throttle, brake, steer, speed, slip;

    public void setThrottleInput(float value) { throttle = value; }
    public void setBrakeInput(float value) { brake = value; }
    public void setSteerInput(float value) { steer = value; }
    public float GetCarSpeed() => speed;
    public void SetCarSpeed(float value) { speed = value; }
    public float GetTCLSlip() => slip;
    public void SetTCLSlip(float value) { slip = value; }
}

public class IRDSCarControllerAI : MonoBehaviour
{
    internal static List<IRDSCarControllerAI> cars = new List<IRDSCarControllerAI>();

    public string driverName;
    public bool IsPlayer;
    public Action onRaceEnd;
    internal float distance, side, heading, corneringSpeedFactor = 1;
    internal bool finished;
    int lapsDone;
    IRDSCarControllInput input;
    IRDSWPManager track;

    // Cars start side by side on the line, 3 m apart, in the order they were made.
    void Awake()
    {
        cars.RemoveAll(c => c == null);
        side = cars.Count * 3;
        cars.Add(this);
    }

    void Start()
    {
        input = GetComponent<IRDSCarControllInput>();
        track = FindObjectOfType<IRDSWPManager>();
        Place();
    }

    // One step, after every Update has given its inputs; each input holds for this step only.
    void LateUpdate()
    {
        IRDSStatistics race = IRDSStatistics.mainInstance;
        if (race.raceStarted && !finished)
        {
            if (!IsPlayer)
            {
                input.throttle = 1;
                heading = 0;
            }
            float dt = Time.deltaTime;
            input.speed = Math.Clamp(input.speed + (input.throttle * 8 - input.brake * 20) * dt, 0, input.topSpeedLimit);
            heading += input.steer * 90 * dt;
            heading -= 360 * (float)Math.Round(heading / 360);
            double rad = heading * Math.PI / 180;
            distance += input.speed * (float)Math.Cos(rad) * dt;
            side += input.speed * (float)Math.Sin(rad) * dt;
            int laps = (int)Math.Floor(distance / track.lapLength);
            if (laps > lapsDone)
            {
                lapsDone = laps;
                if (IsPlayer && race.onCurrentCarLapCompleted != null) race.onCurrentCarLapCompleted(laps);
            }
            if (laps >= race.totalLaps)
            {
                finished = true;
                input.speed = 0;
                race.Finish(this);
                if (onRaceEnd != null) onRaceEnd();
            }
            Place();
        }
        input.throttle = input.brake = input.steer = 0;
    }

    void Place()
    {
        transform.position = track.Point(distance, side, out float yaw);
        transform.eulerAngles = new Vector3(0, yaw + heading, 0);
    }

    public string GetDriverName() => driverName;
    public float GetPosition() => distance;
    public int GetLap() => Math.Clamp((int)Math.Floor(distance / track.lapLength) + 1, 1, IRDSStatistics.mainInstance.totalLaps);
    public int GetCurrentWaypoint() => track.WaypointAt(distance - (GetLap() - 1) * track.lapLength);
    public bool GetWrongWay() => Math.Abs(heading) > 90;
    public void SetCorneringSpeedFactor(float factor) { corneringSpeedFactor = factor; }

    // Back to that waypoint of the current lap, facing along the track, standing still.
    public void RespawnAtWaypoint(int index, bool keepSpeed, bool resetTime)
    {
        distance = (GetLap() - 1) * track.lapLength + track.Along()[index];
        side = heading = input.speed = 0;
        Place();
    }
}

public class IRDSStatistics : MonoBehaviour
{
    public static IRDSStatistics mainInstance;
    public int totalLaps = 2;
    public Action onRaceStart;
    public Action<int> onCurrentCarLapCompleted;
    internal bool raceStarted;
    float startTime, playerTime = -1;
    List<IRDSCarControllerAI> finishers = new List<IRDSCarControllerAI>();

    void Awake()
    {
        mainInstance = this;
        startTime = Time.time;
    }

    // No car moves before the 3 s countdown ends.
    void Update()
    {
        if (raceStarted || Time.time - startTime < 3) return;
        raceStarted = true;
        startTime = Time.time;
        if (onRaceStart != null) onRaceStart();
    }

    internal void Finish(IRDSCarControllerAI car)
    {
        finishers.Add(car);
        if (car.IsPlayer) playerTime = Time.time - startTime;
    }

    public static int GetTotalLaps() => mainInstance.totalLaps;
    public static IRDSCarControllerAI GetCurrentCar() => IRDSCarControllerAI.cars.FirstOrDefault(c => c != null && c.IsPlayer);

    public void deactivateGUI()
    {
        IRDSCarGUI gui;
        while ((gui = FindObjectOfType<IRDSCarGUI>()) != null) gui.enabled = false;
    }

    public IRDSCarCamera GetCarCamera() => FindObjectOfType<IRDSCarCamera>();

    // Finished cars in finishing order, then the others by distance.
    public IRDSCarControllerAI[] GetAllDrivers() =>
        finishers.Concat(IRDSCarControllerAI.cars.Where(c => c != null && !c.finished).OrderByDescending(c => c.distance)).ToArray();

    public int GetCurrentCarPosition() => Array.IndexOf(GetAllDrivers(), GetCurrentCar()) + 1;

    public float GetCurrentCarTotalTime() => !raceStarted ? 0 : playerTime >= 0 ? playerTime : Time.time - startTime;

    public string GetCurrentCarTotalTimeString()
    {
        float t = GetCurrentCarTotalTime();
        return ((int)(t / 60)).ToString("00") + ":" + (t % 60).ToString("00.00", System.Globalization.CultureInfo.InvariantCulture);
    }
}

// Follows the current car from behind and above.
public class IRDSCarCamera : MonoBehaviour
{
    public bool overrideFieldOfView, overrideCollisionCorrection;

    void LateUpdate()
    {
        IRDSCarControllerAI car = IRDSStatistics.GetCurrentCar();
        if (car != null) transform.position = car.transform.position + new Vector3(0, 3, -8);
    }
}

public class IRDSCarGUI : MonoBehaviour { }
public class IRDSCarSetup : MonoBehaviour { }
