/*
 * Spawns pickups and dragons along a fixed looping track as the player passes its waypoints. Start
 * parses three parallel point lists (left, right and center lanes) from the constant strings, and
 * seeds one pool per pickup kind with the scene object of that kind. Start has to run before
 * OnUpdate, which another component must call every frame. Every tenth of a second, OnUpdate parks
 * props that are far from the player back in their pools. Once the player comes within 20 units of
 * the next center waypoint, it advances the waypoint index and places a pickup on a random lane,
 * or on every tenth waypoint the next of five dragons on the right lane. A prop's pool state is
 * carried by its position alone: one sitting at the origin counts as free.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace cyvino
{
    public class MapController : MonoBehaviour
    {
        /// <summary>
        /// Right-lane waypoints as "x,y,z" triples joined by '|'. Entry i lines up with entry i of
        /// the left and center strings, because CreateProp and CreateDragon index all three lists
        /// with the same curPosIndex.
        /// </summary>
        private const string rightStr = "27.32,5.82,20.55|33.99,5.53,19.47|40.75,5.53,16.42|47.38,5.51,12.71|54.01,5.50,9.02|62.19,5.53,8.20|68.67,4.52,11.22|75.79,3.52,12.20|83.27,3.82,13.49|90.06,5.57,12.80|97.69,5.52,11.78|105.46,5.51,11.82|113.17,5.50,12.63|120.82,5.50,13.80|128.39,5.51,15.01|136.02,5.53,17.03|142.80,5.54,21.12|146.23,5.53,28.42|147.13,5.51,36.18|145.49,5.53,43.95|143.14,5.59,50.71|144.41,5.54,58.17|145.42,5.55,65.81|146.34,5.54,73.48|146.35,7.53,80.97|145.98,7.51,88.47|145.69,7.52,96.00|145.38,7.53,103.80|145.42,6.56,111.13|145.36,5.50,118.73|141.84,5.52,126.13|134.26,5.49,128.85|128.41,5.48,131.64|124.79,5.51,138.15|119.27,5.49,143.91|111.83,5.50,146.83|103.77,5.52,146.54|96.66,5.54,145.59|89.72,3.63,145.58|82.16,3.67,145.39|74.81,5.57,145.46|67.00,5.51,145.08|59.25,5.48,143.78|51.97,5.48,141.28|45.12,5.52,137.75|37.96,5.49,135.50|30.49,5.49,134.03|23.65,5.52,129.56|19.86,5.49,122.67|18.76,5.54,114.94|18.27,6.50,107.52|17.95,6.52,100.03|15.76,6.57,93.49|12.39,6.53,86.19|14.02,6.52,78.26|18.52,6.52,71.46|26.54,6.52,70.26|34.14,6.53,71.14|41.63,6.53,72.49|49.12,6.54,75.02|55.28,6.23,79.75|58.44,3.75,86.90|52.23,3.54,92.30|45.03,3.49,94.23|38.00,5.25,96.30|30.69,6.56,94.42|24.37,6.51,89.69|19.45,6.50,83.77|17.49,6.49,75.89|18.81,6.54,68.32|19.07,6.60,60.97|17.97,6.62,53.49|18.05,5.52,45.90|21.23,5.51,38.60|28.90,5.51,35.65|36.27,5.54,38.02|43.41,5.53,40.21|50.97,5.43,41.80|57.62,3.49,45.78|57.42,3.50,53.95|55.24,3.50,59.08|61.09,3.50,62.79|67.46,3.50,62.97|72.44,3.49,58.06|69.70,3.49,53.46|63.77,3.50,48.05|64.73,3.51,39.86|69.12,3.51,33.44|74.82,3.52,28.05|83.03,3.54,29.38|88.69,3.49,34.18|95.46,3.52,36.61|100.49,3.53,42.97|97.59,3.49,50.32|91.57,3.44,55.64|84.26,3.50,57.91|80.55,3.47,62.74|81.54,4.08,69.27|86.01,5.81,75.02|91.20,4.46,80.39|96.44,3.47,84.09|103.67,3.52,82.94|111.31,3.54,81.38|118.14,3.53,79.03|121.70,3.54,74.39|116.44,5.56,71.41|110.90,5.30,67.28|107.72,6.54,70.72|108.36,10.80,76.36|109.22,10.84,83.68|112.18,10.69,89.77|118.96,10.49,92.08|126.35,10.19,95.75|123.83,9.35,103.35|117.59,7.39,107.72|111.17,4.55,110.54|104.88,3.47,114.14|98.52,3.44,118.16|92.90,3.45,123.16|86.38,3.47,127.84|78.25,3.53,128.63|70.92,3.57,125.57|64.52,3.56,121.13|58.10,3.60,119.35|50.77,5.51,120.31|44.41,6.84,115.48|46.03,6.80,107.56|49.73,5.57,102.45|46.42,3.54,96.30|50.71,3.57,89.75|58.51,3.72,88.89|66.32,4.20,90.98|72.51,6.65,91.46|79.45,5.90,89.19|86.78,3.42,88.85|93.93,3.46,91.81|97.90,3.42,99.15|92.69,5.55,104.20|88.03,8.03,107.58|80.15,8.57,108.32|75.51,9.19,101.78|72.59,9.24,95.15|66.45,8.45,91.35|62.09,4.86,85.90|56.96,4.68,81.96|50.43,6.61,78.88|43.34,6.56,75.88|36.44,6.52,73.77|28.91,6.50,73.08|21.33,6.52,70.86|17.52,6.56,63.80|17.10,6.62,56.15|17.02,5.60,48.79|21.54,5.53,42.02|26.42,5.53,36.19|28.68,5.52,29.35|24.99,5.94,24.27|19.64,7.43,19.21|18.20,7.37,12.90|19.56,7.36,14.02";
        private const string leftStr = "26.63,5.82,22.54|34.59,5.53,21.49|41.75,5.53,18.27|48.41,5.51,14.55|54.93,5.50,10.91|61.48,5.53,10.18|68.07,4.52,13.23|75.51,3.52,14.28|82.95,3.82,15.56|90.42,5.57,14.87|97.87,5.52,13.87|105.30,5.51,13.92|112.90,5.50,14.71|120.49,5.50,15.88|128.04,5.51,17.09|135.27,5.53,18.99|141.28,5.54,22.56|144.19,5.53,28.93|145.03,5.51,36.15|143.63,5.53,43.00|141.04,5.59,50.66|142.33,5.54,58.45|143.34,5.55,66.08|144.25,5.54,73.71|144.30,7.53,80.49|143.88,7.51,88.38|143.59,7.52,95.92|143.30,7.53,103.54|143.32,6.56,111.07|143.33,5.50,118.19|140.52,5.52,124.50|133.92,5.49,126.78|126.73,5.48,130.37|123.00,5.51,137.05|118.10,5.49,142.16|111.41,5.50,144.77|104.55,5.52,144.59|96.73,5.54,143.50|89.77,3.63,143.48|82.21,3.67,143.29|74.85,5.57,143.36|67.22,5.51,142.99|59.74,5.48,141.74|52.88,5.48,139.38|45.96,5.52,135.82|38.39,5.49,133.45|31.05,5.49,132.01|25.26,5.52,128.21|21.86,5.49,122.03|20.86,5.54,114.81|20.37,6.50,107.39|20.04,6.52,99.88|17.41,6.57,92.19|14.49,6.53,86.09|15.99,6.52,78.99|19.77,6.52,73.14|26.38,6.52,72.35|33.83,6.53,73.22|41.18,6.53,74.55|48.04,6.54,76.83|53.82,6.23,81.27|56.48,3.75,86.14|51.86,3.54,90.23|44.25,3.49,92.28|37.71,5.25,94.22|31.63,6.56,92.55|26.01,6.51,88.37|21.06,6.50,82.42|19.55,6.49,76.30|20.89,6.54,68.59|21.16,6.60,60.74|20.05,6.62,53.16|20.09,5.52,46.42|22.90,5.51,39.88|28.65,5.51,37.74|35.48,5.54,39.97|42.93,5.53,42.25|50.56,5.43,43.86|56.02,3.49,47.15|55.82,3.50,52.59|53.55,3.50,60.33|60.33,3.50,64.74|68.50,3.50,64.79|74.28,3.49,59.08|70.93,3.49,51.75|65.59,3.50,47.00|66.58,3.51,40.85|70.74,3.51,34.78|75.92,3.52,29.83|81.64,3.54,30.95|87.54,3.49,35.94|94.85,3.52,38.62|98.40,3.53,42.73|95.86,3.49,49.13|90.69,3.44,53.73|83.53,3.50,55.93|78.49,3.47,62.32|79.75,4.08,70.35|84.50,5.81,76.48|89.68,4.46,81.84|96.31,3.47,86.19|104.25,3.52,84.96|111.69,3.54,83.45|119.24,3.53,80.82|123.72,3.54,73.80|117.83,5.56,69.83|111.28,5.30,65.21|105.63,6.54,70.91|106.26,10.80,76.46|107.16,10.84,84.13|110.92,10.69,91.45|118.59,10.49,94.15|124.33,10.19,96.33|122.37,9.35,101.84|116.65,7.39,105.84|110.31,4.55,108.62|103.72,3.47,112.39|97.30,3.44,116.45|91.36,3.45,121.73|85.64,3.47,125.87|78.65,3.53,126.56|72.02,3.57,123.78|65.69,3.56,119.39|57.86,3.60,117.26|50.74,5.51,118.21|46.34,6.84,114.67|47.53,6.80,109.02|51.80,5.57,102.12|48.44,3.54,95.73|51.20,3.57,91.79|58.58,3.72,90.99|65.36,4.20,92.85|73.15,6.65,93.46|80.16,5.90,91.16|86.15,3.42,90.86|92.92,3.46,93.65|95.85,3.42,98.70|92.08,5.55,102.19|86.09,8.03,106.79|81.57,8.57,106.77|77.38,9.19,100.83|74.20,9.24,93.79|67.51,8.45,89.54|63.75,4.86,84.61|57.61,4.68,79.97|51.30,6.61,76.97|44.13,6.56,73.94|36.62,6.52,71.68|29.12,6.50,71.00|22.41,6.52,69.05|19.61,6.56,63.58|19.20,6.62,56.09|19.11,5.60,48.88|23.15,5.53,43.36|28.20,5.53,37.30|30.77,5.52,29.54|26.36,5.94,22.68|21.09,7.43,17.70|17.17,7.37,14.73|18.03,7.36,15.45";
        /// <summary>
        /// Center-lane waypoints. OnUpdate measures the player against these, and their count sets
        /// where the index wraps. The left and right lists therefore need at least as many entries
        /// as this one.
        /// </summary>
        private const string centerStr = "26.99,5.82,21.50|34.28,5.53,20.43|41.23,5.53,17.30|47.87,5.51,13.59|54.45,5.50,9.92|61.85,5.53,9.14|68.38,4.52,12.18|75.66,3.52,13.19|83.11,3.82,14.48|90.23,5.57,13.79|97.77,5.52,12.77|105.39,5.51,12.82|113.04,5.50,13.62|120.66,5.50,14.79|128.22,5.51,16.00|135.66,5.53,17.96|142.08,5.54,21.81|145.26,5.53,28.67|146.13,5.51,36.17|144.61,5.53,43.50|142.14,5.59,50.69|143.42,5.54,58.30|144.43,5.55,65.94|145.34,5.54,73.59|145.37,7.53,80.74|144.98,7.51,88.43|144.69,7.52,95.96|144.39,7.53,103.68|144.42,6.56,111.10|144.39,5.50,118.48|141.21,5.52,125.35|134.10,5.49,127.86|127.61,5.48,131.03|123.94,5.51,137.63|118.71,5.49,143.08|111.63,5.50,145.85|104.14,5.52,145.61|96.70,5.54,144.59|89.74,3.63,144.58|82.18,3.67,144.39|74.83,5.57,144.46|67.10,5.51,144.08|59.48,5.48,142.81|52.40,5.48,140.37|45.52,5.52,136.83|38.16,5.49,134.52|30.76,5.49,133.06|24.42,5.52,128.91|20.81,5.49,122.36|19.76,5.54,114.87|19.27,6.50,107.46|18.95,6.52,99.95|16.55,6.57,92.87|13.39,6.53,86.14|14.95,6.52,78.61|19.11,6.52,72.26|26.46,6.52,71.26|33.99,6.53,72.13|41.42,6.53,73.47|48.61,6.54,75.88|54.58,6.23,80.48|57.51,3.75,86.54|52.05,3.54,91.31|44.66,3.49,93.30|37.86,5.25,95.31|31.14,6.56,93.53|25.15,6.51,89.06|20.22,6.50,83.13|18.47,6.49,76.09|19.80,6.54,68.45|20.06,6.60,60.86|18.96,6.62,53.33|19.02,5.52,46.15|22.02,5.51,39.21|28.78,5.51,36.65|35.90,5.54,38.95|43.18,5.53,41.18|50.78,5.43,42.78|56.86,3.49,46.43|56.66,3.50,53.30|54.43,3.50,59.67|60.73,3.50,63.72|67.95,3.50,63.84|73.31,3.49,58.55|70.28,3.49,52.65|64.63,3.50,47.55|65.61,3.51,40.33|69.89,3.51,34.08|75.34,3.52,28.90|82.37,3.54,30.12|88.14,3.49,35.02|95.17,3.52,37.57|99.50,3.53,42.85|96.77,3.49,49.76|91.15,3.44,54.73|83.91,3.50,56.97|79.57,3.47,62.54|80.69,4.08,69.78|85.29,5.81,75.72|90.48,4.46,81.08|96.38,3.47,85.09|103.95,3.52,83.91|111.49,3.54,82.36|118.66,3.53,79.88|122.66,3.54,74.11|117.10,5.56,70.66|111.08,5.30,66.30|106.72,6.54,70.81|107.36,10.80,76.41|108.24,10.84,83.89|111.58,10.69,90.57|118.78,10.49,93.06|125.39,10.19,96.03|123.14,9.35,102.64|117.14,7.39,106.83|110.76,4.55,109.63|104.33,3.47,113.30|97.94,3.44,117.35|92.17,3.45,122.48|86.03,3.47,126.90|78.44,3.53,127.64|71.45,3.57,124.72|65.08,3.56,120.31|57.98,3.60,118.35|50.76,5.51,119.31|45.33,6.84,115.09|46.74,6.80,108.25|50.71,5.57,102.30|47.38,3.54,96.03|50.95,3.57,90.72|58.55,3.72,89.89|65.87,4.20,91.87|72.81,6.65,92.41|79.79,5.90,90.13|86.48,3.42,89.81|93.45,3.46,92.69|96.92,3.42,98.94|92.40,5.55,103.24|87.11,8.03,107.21|80.83,8.57,107.58|76.40,9.19,101.32|73.36,9.24,94.51|66.95,8.45,90.49|62.88,4.86,85.28|57.27,4.68,81.01|50.85,6.61,77.97|43.72,6.56,74.96|36.53,6.52,72.77|29.01,6.50,72.09|21.84,6.52,70.00|18.52,6.56,63.70|18.10,6.62,56.12|18.02,5.60,48.83|22.31,5.53,42.66|27.27,5.53,36.72|29.67,5.52,29.44|25.64,5.94,23.51|20.33,7.43,18.49|17.71,7.37,13.77|18.83,7.36,14.70";

        /// <summary>
        /// Player transform used for every distance check: the 20-unit waypoint trigger and the
        /// 30-unit despawn.
        /// </summary>
        private Transform mPlayer;
        /// <summary>
        /// Parent for props cloned by InstantiateProp.
        /// </summary>
        private Transform mRoot;
        /// <summary>
        /// Scene objects for each pickup kind. Each is both the clone source in InstantiateProp and
        /// the first entry of its own pool.
        /// </summary>
        private GameObject xueping;
        private GameObject duping;
        private GameObject firePill;
        private GameObject thunderPill;
        private GameObject poisonPill;
        /// <summary>
        /// One instance per dragon kind. CreateDragon moves the existing object instead of cloning,
        /// so a dragon that comes round again jumps from wherever it last was.
        /// </summary>
        private GameObject dragon_1;
        private GameObject dragon_2;
        private GameObject dragon_3;
        private GameObject dragon_4;
        private GameObject dragon_5;

        /// <summary>
        /// Index of the last center waypoint reached. -1 means none yet, so the first target tested
        /// in OnUpdate is centerPos[0].
        /// </summary>
        private int curPosIndex;
        /// <summary>
        /// Which dragon appears next, cycled through 0..4. It starts at -1 so that the first
        /// increment lands on 0.
        /// </summary>
        private int curDragonType;
        private List<Vector3> leftPos;
        private List<Vector3> rightPos;
        private List<Vector3> centerPos;
        /// <summary>
        /// Each pool holds every instance ever made of its kind. An entry whose position equals
        /// Vector3.zero is treated as free by GetPropInPool.
        /// </summary>
        private List<GameObject> xuepingPool;
        private List<GameObject> dupingPool;
        private List<GameObject> firePillPool;
        private List<GameObject> thunderPillPool;
        private List<GameObject> poisonPillPool;
        /// <summary>
        /// Props currently placed on the track. OnUpdate checks each one for distance from the
        /// player on every tick.
        /// </summary>
        private List<GameObject> showProps;
        private Dreamteck.Splines.SplineFollower mSplineFollower;

        private void Start()
        {
            // GameObject.Find only sees active objects, so the player, the prop templates and the
            // dragons must be active when Start runs. Otherwise the lookups here return null and
            // later uses throw.
            mPlayer = GameObject.Find("Player").transform;
            mRoot = GameObject.Find("CreatProps").transform;
            // The follower on the player, which StartGame restarts and SetSplineFollowerSpeed
            // adjusts.
            mSplineFollower = GameObject.Find("Player").transform.GetComponent<Dreamteck.Splines.SplineFollower>();

            xueping = GameObject.Find("xueping");
            duping = GameObject.Find("duping");
            firePill = GameObject.Find("firePill");
            thunderPill = GameObject.Find("thunderPill");
            poisonPill = GameObject.Find("poisonPill");

            dragon_1 = GameObject.Find("CreatDragon/konglong1");
            dragon_2 = GameObject.Find("CreatDragon/konglong2");
            dragon_3 = GameObject.Find("CreatDragon/konglong3");
            dragon_4 = GameObject.Find("CreatDragon/konglong4");
            dragon_5 = GameObject.Find("CreatDragon/konglong5");

            // The strings are parsed once here; OnUpdate and the spawn methods only index the
            // resulting lists.
            leftPos = SplitStrToPos(leftStr);
            rightPos = SplitStrToPos(rightStr);
            centerPos = SplitStrToPos(centerStr);

            // The pool starts with the scene template itself, so the template is handed out again
            // whenever it sits at the origin.
            xuepingPool = new List<GameObject>();
            xuepingPool.Add(xueping);

            dupingPool = new List<GameObject>();
            dupingPool.Add(duping);

            firePillPool = new List<GameObject>();
            firePillPool.Add(firePill);

            thunderPillPool = new List<GameObject>();
            thunderPillPool.Add(thunderPill);

            poisonPillPool = new List<GameObject>();
            poisonPillPool.Add(poisonPill);

            showProps = new List<GameObject>();

            // Both counters start at -1 to suit the increment-before-use logic in OnUpdate.
            curPosIndex = -1;
            curDragonType = -1;
        }

        /// <summary>
        /// Seconds accumulated since the last tick.
        /// </summary>
        private float cd = 0f;
        /// <summary>
        /// Count of waypoints reached. Unlike curPosIndex it neither wraps nor is reset by
        /// StartGame, so it alone decides when a dragon appears.
        /// </summary>
        private int idx;
        /// <summary>
        /// Public and not named Update, so Unity does not call it; it runs only when another
        /// component calls it.
        /// </summary>
        public void OnUpdate()
        {

            cd += Time.deltaTime;
            if (cd > 0.1f)
            {
                // The timer is set to zero rather than reduced by 0.1, so any time beyond 0.1 s is
                // dropped. Ticks therefore come on the first frame after at least 0.1 s has
                // passed.
                cd = 0f;

                if (showProps.Count > 0)
                {
                    // The loop walks backwards so that RemoveAt does not shift an unchecked entry
                    // into the index just handled.
                    for (int i = showProps.Count - 1; i >= 0; i--)
                    {
                        if (Vector3.Distance(mPlayer.position, showProps[i].transform.position) > 30f)
                        {
                            // Parking the prop at the origin is what marks it free for
                            // GetPropInPool. The prop is left active.
                            showProps[i].transform.position = Vector3.zero;
                            showProps.RemoveAt(i);
                        }
                    }
                }

                // Only the next center waypoint is tested, so at most one waypoint advances per
                // tick. Waypoints are reached strictly in order.
                if (Vector3.Distance(mPlayer.position, centerPos[curPosIndex + 1]) < 20f)
                {
                    curPosIndex++;
                    idx++;

                    // Example: idx 1 to 9 each spawn a prop. At idx 10, curDragonType goes from -1
                    // to 0 and a dragon spawns; idx 20 gives type 1. After type 4, the modulo
                    // brings it back to 0.
                    if (idx % 10 == 0)
                    {
                        curDragonType++;
                        curDragonType %= 5;

                        CreateDragon();
                    }
                    else
                    {
                        CreateProp();
                    }
                    // The wrap comes after the spawn, so the last waypoint still gets its prop or
                    // dragon. After the wrap, the next target is centerPos[0] again.
                    if (centerPos.Count == curPosIndex + 1)
                    {
                        curPosIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one of 100 values; 91 of them lead to a pickup placed at the waypoint just
        /// reached, on a random lane. A free pooled instance is reused before a new one is cloned.
        /// Example: ran 12 gives DuPing, ran 90 gives PoisonPill, and ran 95 places nothing.
        /// </summary>
        private void CreateProp()
        {
            // 0~90生成 0～10（0.1）血瓶;10~15(0.05)毒瓶;15~40(0.25)火球;40~65(0.25)雷球;65～90(0.25)毒球

            int ran = Random.Range(0, 100);
            // The integer Random.Range excludes its upper bound, so ran is 0..99. The values
            // 91..99, 9 in 100, spawn nothing.
            if (ran > 90)
            {
                return;
            }
            GameProp.PropType kind;
            if (ran < 10)
            {
                kind = GameProp.PropType.XuePing;
            }
            else if (ran < 15)
            {
                kind = GameProp.PropType.DuPing;
            }
            else if (ran < 40)
            {
                kind = GameProp.PropType.FirePill;
            }
            else if (ran < 65)
            {
                kind = GameProp.PropType.ThunderPill;
            }
            else if (ran <= 90)
            {
                // The range 65..90 holds 26 values, so poison pills come up 26 times in 100 draws.
                kind = GameProp.PropType.PoisonPill;
            }
            else
            {
                kind = GameProp.PropType.None;
            }
            // A parked instance is reused before cloning, so pools only grow while every existing
            // instance is out on the track.
            GameObject prop = GetPropInPool(kind);
            if (prop == null)
            {
                prop = InstantiateProp(kind);
            }

            if (prop == null)
            {
                Debug.Log("生成道具失败！！！");
                return;
            }
           
            int dir = Random.Range(0, 3);  // 0左 1右  2中
            Vector3 onePos;
            if (dir == 0)
            {
                // OnUpdate advanced curPosIndex just before calling, so here it is at least 0 and
                // names the waypoint the player has just reached.
                onePos = leftPos[curPosIndex];
            }
            else if (dir == 1)
            {
                onePos = rightPos[curPosIndex];
            }
            else
            {
                onePos = centerPos[curPosIndex];
            }
            switch (kind)
            {
                case GameProp.PropType.XuePing:
                case GameProp.PropType.DuPing:
                    prop.transform.position = onePos;
                    break;
                default:
                    // Pills are lifted 0.2 units above the lane point, while bottles sit exactly
                    // on it.
                    prop.transform.position = new Vector3(onePos.x, onePos.y + 0.2f, onePos.z);
                    break;
            }


            prop.SetActive(true);
            // Registering the prop lets OnUpdate park it again once the player is more than 30
            // units away.
            showProps.Add(prop);
        }


        /// <summary>
        /// Returns the first entry in the kind's pool whose position equals the origin. Returns
        /// null when none is free or the kind has no pool. Unity's Vector3 == compares
        /// approximately, so a prop within a tiny distance of the origin also counts as free.
        /// </summary>
        private GameObject GetPropInPool(GameProp.PropType kind)
        {
            switch (kind)
            {
                case GameProp.PropType.XuePing:
                    foreach (var item in xuepingPool)
                    {
                        if (item.transform.position == Vector3.zero)
                        {
                            return item;
                        }
                    }
                    break;
                case GameProp.PropType.DuPing:
                    foreach (var item in dupingPool)
                    {
                        if (item.transform.position == Vector3.zero)
                        {
                            return item;
                        }
                    }
                    break;
                case GameProp.PropType.FirePill:
                    foreach (var item in firePillPool)
                    {
                        if (item.transform.position == Vector3.zero)
                        {
                            return item;
                        }
                    }
                    break;
                case GameProp.PropType.ThunderPill:
                    foreach (var item in thunderPillPool)
                    {
                        if (item.transform.position == Vector3.zero)
                        {
                            return item;
                        }
                    }
                    break;
                case GameProp.PropType.PoisonPill:
                    foreach (var item in poisonPillPool)
                    {
                        if (item.transform.position == Vector3.zero)
                        {
                            return item;
                        }
                    }
                    break;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Clones the kind's template, adds the clone to its pool and parents it under mRoot. The
        /// clone keeps the template's position until CreateProp overwrites it, which also keeps it
        /// from looking free in the meantime.
        /// </summary>
        private GameObject InstantiateProp(GameProp.PropType kind)
        {
            GameObject prop;
            switch (kind)
            {
                case GameProp.PropType.XuePing:
                    prop = GameObject.Instantiate(xueping);
                    xuepingPool.Add(prop);
                    prop.transform.rotation = Quaternion.identity;
                    break;
                case GameProp.PropType.DuPing:
                    prop = GameObject.Instantiate(duping);
                    dupingPool.Add(prop);
                    prop.transform.rotation = Quaternion.identity;
                    break;
                case GameProp.PropType.FirePill:
                    prop = GameObject.Instantiate(firePill);
                    firePillPool.Add(prop);
                    // Pills are turned -90 degrees about X, while bottles use the identity
                    // rotation.
                    prop.transform.rotation = Quaternion.Euler(new Vector3(-90.0f, 0.0f, 0.0f));
                    break;
                case GameProp.PropType.ThunderPill:
                    prop = GameObject.Instantiate(thunderPill);
                    thunderPillPool.Add(prop);
                    prop.transform.rotation = Quaternion.Euler(new Vector3(-90.0f, 0.0f, 0.0f));
                    break;
                // Covers PoisonPill and any other kind passed in, so this method never returns
                // null.
                default:
                    prop = GameObject.Instantiate(poisonPill);
                    poisonPillPool.Add(prop);
                    prop.transform.rotation = Quaternion.Euler(new Vector3(-90.0f, 0.0f, 0.0f));
                    break;
            }
            prop.transform.SetParent(mRoot);
            prop.SetActive(true);
            return prop;
        }

        /// <summary>
        /// Moves the one dragon of type curDragonType to the right-lane point of the current
        /// waypoint and enables its AudioSource. The switch picks whichever DragonType member has
        /// the current numeric value. A value that matches none falls to default, and nothing
        /// moves.
        /// </summary>
        private void CreateDragon()
        {
            Vector3 onePos = rightPos[curPosIndex];

            switch ((EnemyData.DragonType)curDragonType)
            {
                case EnemyData.DragonType.Dragon_1:
                    dragon_1.transform.position = onePos;
                    // Each dragon must carry an AudioSource, or GetComponent returns null and this
                    // line throws.
                    dragon_1.GetComponent<AudioSource>().enabled = true;
                    break;
                case EnemyData.DragonType.Dragon_2:
                    dragon_2.transform.position = onePos;
                    dragon_2.GetComponent<AudioSource>().enabled = true;
                    break;
                case EnemyData.DragonType.Dragon_3:
                    dragon_3.transform.position = onePos;
                    dragon_3.GetComponent<AudioSource>().enabled = true;
                    break;
                case EnemyData.DragonType.Dragon_4:
                    dragon_4.transform.position = onePos;
                    dragon_4.GetComponent<AudioSource>().enabled = true;
                    break;
                case EnemyData.DragonType.Dragon_5:
                    dragon_5.transform.position = onePos;
                    dragon_5.GetComponent<AudioSource>().enabled = true;
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Parses "x,y,z|x,y,z|…" into points, in order. Segments without exactly three
        /// comma-separated fields are skipped. The numbers are read with '.' as the decimal
        /// separator whatever the device's culture.
        /// </summary>
        private List<Vector3> SplitStrToPos(string str)
        {
            string[] poss = str.Split('|');
            List<Vector3> list = new List<Vector3>();
            if (poss != null && poss.Length > 0)
            {
                for (int i = 0; i < poss.Length; i++)
                {
                    string[] tmp = poss[i].Split(',');
                    if (tmp.Length == 3)
                    {
                        // A field that isn't a number makes float.Parse throw. Unlike a wrong
                        // field count, one bad coordinate therefore stops Start instead of being
                        // skipped.
                        list.Add(new Vector3(float.Parse(tmp[0], CultureInfo.InvariantCulture), float.Parse(tmp[1], CultureInfo.InvariantCulture), float.Parse(tmp[2], CultureInfo.InvariantCulture)));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Changes only the player's follow speed; the camera follower restarted in StartGame is
        /// left alone.
        /// </summary>
        public void SetSplineFollowerSpeed(float speed)
        {
            mSplineFollower.followSpeed = speed;
        }

        /// <summary>
        /// Rewinds the waypoint and dragon counters, so the next target is centerPos[0] and the
        /// next dragon is type 0. It also restarts both followers at the start of their splines.
        /// idx, cd and the props already placed are kept as they are.
        /// </summary>
        public void StartGame()
        {
            curPosIndex = -1;
            curDragonType = -1;
            mSplineFollower.Restart(0d);
            GameController.Instance.mCameraSplineFollower.Restart(0d);
        }
    }
}
