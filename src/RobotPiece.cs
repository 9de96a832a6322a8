/*
 * Reacts to this piece entering a 2D trigger tagged RobotPosition. It reads the PosController on
 * that object and uses this GameObject's name and the controller's currentActiveRobot to either
 * swap the shown robot for another or count a failure. The swaps form a fixed table for each
 * piece: the current robot is deactivated, the next is activated and currentActiveRobot is set to
 * it, so the next piece to arrive is judged against the new value. A failure goes through
 * DecreaseLives, which changes shared state in GameController and UIManager and plays a sound
 * through AudioManager. Other piece names, and robot values missing from a table, change nothing.
 */
using UnityEngine;

public class RobotPiece : MonoBehaviour
{
    public bool isMoving;
    public int pos;
    public bool collided;
    public AudioSource sound;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only the tag check filters what is handled. The three name checks are separate ifs, but a
    /// GameObject has one name, so at most one table runs per contact. Example trace: with
    /// currentActiveRobot 1, an Arm_Left2 contact moves it to 2, then Arm_Right2 moves 2 to 7, then
    /// Head2 moves 7 to 8; a second Arm_Left2 at 2 would instead cost a life.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag =="RobotPosition")
        {         
            var posController = collision.gameObject.GetComponent<PosController>();
            // The value is read once here, so the table below acts on the robot shown when the
            // contact began, even though the chosen case rewrites currentActiveRobot.
            int currentActiveRobot = posController.currentActiveRobot;
            

            if (this.gameObject.name == "Arm_Left2")
            {
                // Each swapping case here calls DeActivateRobot with the current value before
                // ActivateRobot and then stores the new value. The arm tables and the head table
                // decide by the same currentActiveRobot, so the order in which pieces arrive
                // decides the result. Values outside 0 to 9 fall to default and leave everything
                // unchanged.
                switch (currentActiveRobot)
                {
                    case 0:  // (normal) robot 1 in position 
                        posController.DeActivateRobot(0);
                        posController.ActivateRobot(9);
                        posController.currentActiveRobot = 9;
                        break;
                    case 1: // robot 2 in position 
                        posController.DeActivateRobot(1);
                        posController.ActivateRobot(2);
                        posController.currentActiveRobot = 2;
                        break;
                    case 2:    // robot 3 in position     
                        DecreaseLives();
                        break;
                    case 3: // robot 4 in position 
                        posController.DeActivateRobot(3);
                        posController.ActivateRobot(7);
                        posController.currentActiveRobot = 7;
                        break;
                    case 4:    // robot 5 in position     
                        DecreaseLives();
                        break;
                    case 5:    // robot 6 in position     
                        posController.DeActivateRobot(5);
                        posController.ActivateRobot(8);
                        posController.currentActiveRobot = 8;
                        break;
                    case 6:  // robot 7 in position 
                        posController.DeActivateRobot(6);
                        posController.ActivateRobot(4);
                        posController.currentActiveRobot = 4;
                        break;
                    case 7:    // robot 8 in position     
                        DecreaseLives();
                        break;
                    case 8:    // robot 9 in position     
                        DecreaseLives();
                        break;
                    case 9:    // robot 10 in position     
                        DecreaseLives();
                        break;
                    default:
                        break;
                }                                 
            }

            if (this.gameObject.name == "Arm_Right2")
            {             
                // The right arm table also covers 10. Robot 10 is reached from 0 here, and robot
                // 9, reached from 0 by the left arm, leads on to 14.
                switch (currentActiveRobot)
                {
                    case 0:  // (normal) robot 1 in position 
                        posController.DeActivateRobot(0);
                        posController.ActivateRobot(10);
                        posController.currentActiveRobot = 10;
                        break;

                    case 1: // robot 2 in position 
                        posController.DeActivateRobot(1);
                        posController.ActivateRobot(3);
                        posController.currentActiveRobot = 3;
                        break;
                    case 2:  // robot 3in position 
                        posController.DeActivateRobot(2);
                        posController.ActivateRobot(7);
                        posController.currentActiveRobot = 7;
                        break;
                    case 3:    // robot 4 in position     
                        DecreaseLives();
                        break;
                    case 4:  // robot 5 in position 
                        posController.DeActivateRobot(4);
                        posController.ActivateRobot(8);
                        posController.currentActiveRobot = 8;
                        break;
                    case 5:    // robot 6 in position     
                        DecreaseLives();
                        break;
                    case 6:  // robot 7 in position 
                        posController.DeActivateRobot(6);
                        posController.ActivateRobot(5);
                        posController.currentActiveRobot = 5;
                        break;
                    case 7:    // robot 8 in position     
                        DecreaseLives();
                        break;
                    case 8:    // robot 9 in position     
                        DecreaseLives();
                        break;

                    case 9:  // robot 10 in position 
                        posController.DeActivateRobot(9);
                        posController.ActivateRobot(14);
                        posController.currentActiveRobot = 14;
                        break;
                    case 10:    // robot 11 in position     
                        DecreaseLives();
                        break;
                    default:
                        break;
                }
            }

            if (this.gameObject.name == "Head2")
            {
              
                // The head table is the widest, handling 0 to 15, and it continues chains the arms
                // begin. For example, 0 goes to 9 by the left arm and then 9 to 12 here, or 0 goes
                // to 10 by the right arm and then 10 to 13 here. 14, reached from 9 by the right
                // arm, goes on to 15.
                switch (currentActiveRobot)
                {
                    case 0:  // (normal) robot 1 in position 
                        posController.DeActivateRobot(0);
                        posController.ActivateRobot(11);
                        posController.currentActiveRobot = 11;
                        break;
                    case 1: // robot 2 in position 
                        posController.DeActivateRobot(1);
                        posController.ActivateRobot(6);
                        posController.currentActiveRobot = 6;
                        break;
                    case 2:  // robot 3 in position 
                        posController.DeActivateRobot(2);
                        posController.ActivateRobot(4);
                        posController.currentActiveRobot = 4;
                        break;
                    case 3: // robot 4 in position 
                        posController.DeActivateRobot(3);
                        posController.ActivateRobot(5);
                        posController.currentActiveRobot = 5;
                        break;
                    case 4:    // robot 5 in position         
                        DecreaseLives();
                        break;
                    case 5:    // robot 6 in position         
                        DecreaseLives();
                        break;
                    case 6:    // robot 7 in position         
                        DecreaseLives();
                        break;

                    case 7:  // robot 8 in position 
                        posController.DeActivateRobot(7);
                        posController.ActivateRobot(8);
                        posController.currentActiveRobot = 8;
                        break;
                    case 8:    // robot 9 in position         
                        DecreaseLives();
                        break;
                    case 9:  // robot 10 in position 
                        posController.DeActivateRobot(9);
                        posController.ActivateRobot(12);
                        posController.currentActiveRobot = 12;
                        break;

                    case 10:  // robot 11 in position 
                        posController.DeActivateRobot(10);
                        posController.ActivateRobot(13);
                        posController.currentActiveRobot = 13;
                        break;

                    case 11:    // robot 12 in position         
                        DecreaseLives();
                        break;
                    case 12:    // robot 13 in position         
                        DecreaseLives();
                        break;
                    case 13:    // robot 14 in position         
                        DecreaseLives();
                        break;

                    case 14:  // robot 15 in position 
                        posController.DeActivateRobot(14);
                        posController.ActivateRobot(15);
                        posController.currentActiveRobot = 15;
                        break;

                    case 15:    // robot 16 in position         
                        DecreaseLives();
                        break;
                    
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Counts one failure: it plays the Error sound, takes a life from GameController and advances
    /// UIManager.failedRobots. UIManager.CheckRobot uses the same counter, so marks from both paths
    /// fill failedRobotX in one sequence. This method does not end the game itself.
    /// </summary>
    void DecreaseLives()
    {
        AudioManager.instance.PlaySound("Error");
        GameController.instance.lives--;
        
        // The x is written only once lives are 3 or fewer, but failedRobots advances either way.
        // Example: lives 3 and failedRobots 0 become lives 2, failedRobotX[0] shows x, and
        // failedRobots becomes 1, because the index read here is the value before the increment.
        if (GameController.instance.lives <= 3)
        {
            UIManager.instance.failedRobotX[UIManager.instance.failedRobots].text = "x";
        }

        UIManager.instance.failedRobots++;
    }
}
