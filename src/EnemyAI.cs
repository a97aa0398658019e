using UnityEngine;

/// <summary>
/// Binary tree. Inner nodes hold a Decision, leaves hold an Action, true goes left and false goes
/// right.
/// </summary>
public class DecisionTree
{
    public delegate void Action();
    public Decision decision;
    public Action action;

    private DecisionTree right;
    private DecisionTree left;

    public DecisionTree()
    {
        right = left = null; //initialise left and right nodes
        decision = null; //initialise decision node
        action = null; //initialise action node
    }

    //Method to check if its a leaf node (false), must check another condition, or perform an action(true)
    public bool isLeaf()
    {
        // A leaf's decision is ignored, and its action must be set or search throws.
        return ((right == null) && (left == null));
    }

    public void setDecision(Decision d) //set a decision to a node
    {
        decision = d;
    }

    public void setAction(Action a)
    {
        // += combines delegates, so setting an action twice runs both.
        action += a; //add an action to a node
    }

    public void setLeft(DecisionTree node)
    {
        left = node; //build left node
    }

    public void setRight(DecisionTree node)
    {
        right = node;
    }

    public void search() //traverse through the tree
    {
        // An inner node needs both children, or the branch taken is null.
        if (this.isLeaf()) //check if its a leaf node
        {
            action();
        }
        else if (decision()) //check if decision is true and traverse through to the left
        {
            left.search();
        }
        else if (!decision())
        {
            // Reached after decision() returned false. It is called again here, so side effects
            // repeat, and a different second result runs neither branch.
            right.search();
        }
    }

    public delegate bool Decision();
}//end  of Decision tree


/// <summary>
/// The enemy runs one leaf action of its decision tree every frame.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    private Transform target;
    private Rigidbody2D Enemy;
    private Animator myAnimator;              
    private bool LookRight;
    private float speed = 1.0f;
    public bool set;

    public DecisionTree root;

    // Start is called before the first frame update
    void Start()
    {
        root = new DecisionTree();
        // Needs an object named "Player" when Start runs.
        target = GameObject.Find("Player").transform;

        myAnimator = GetComponent<Animator>();
        Enemy = GetComponent<Rigidbody2D>();

        // root must exist before this call, since children are attached to it.
        BuildDecisionTree();
    }

    // Update is called once per frame
    void Update()
    {
        root.search();
    }

    //-------------------------------------------------------------------------------------------------------//
    //Decision & Actions

    public bool d_inAttackRange() //Decision top level, decides to move to the player or attack
    {

        // Within 1.5 units counts as attack range.
        if (Vector3.Distance(transform.position, target.position) < 1.5f) 
        {
            myAnimator.SetBool("speed", false);
            return true;
        }
        else
        {
            //attack stops for enemy
            myAnimator.SetBool("block", false);
            myAnimator.SetBool("attack", false);
            return false;
        }
          
    }
    public bool d_isPlayerAttacking() //Attacks if player does not perform 2nd action 
    {
        // Returns false only in the frame Space is pressed within 6 units. Every other frame leads
        // to attacking.
        if (Input.GetKeyDown(KeyCode.Space) && Vector3.Distance(transform.position, target.position) < 6.0f)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    public bool randomDecision75() //random chance to attack
    {
        // Range(1, 4) yields 1, 2 or 3, so true comes 2 times in 3.
        int rand = Random.Range(1, 4);

        if (rand == 1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void a_attack()
    {
       Debug.Log("attacking");
       myAnimator.SetBool("speed", false);
       myAnimator.SetBool("attack", true);
       Enemy.velocity = Vector2.zero;

    }

    public void a_run() //either block or jump on random
    {
        // The int overload gives 0 to 99. Values 0 to 50 block (51%), 51 to 99 jump (49%).
        float rand = Random.Range(0, 100);

        if (rand <= 50) //block 50%
        {
            Debug.Log("block");
            myAnimator.SetBool("attack", false);
            myAnimator.SetBool("block", true);
            Enemy.velocity = Vector2.zero;
        }

        if (rand > 50) // run 50%
        {
            Debug.Log("run"); 
            // x is always -50, so the jump goes toward negative x whatever the facing.
            Enemy.AddForce(new Vector2(-50, 500)); //jump backwards
        }
    }

    public void poison()
    {
        Debug.Log("Performing Poison Attack");
    }
    public void a_moveToPlayer() 
    {
        Debug.Log("moving");
        myAnimator.SetBool("speed", true);
        //move position towards target
        transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);

        // Equal x takes this branch.
        if (target.transform.position.x <= transform.position.x)
        {
            transform.rotation = new Quaternion(0, 180, 0, 0); //rotate the enemy to face

        }
        else if (target.transform.position.x >= transform.position.x)
        {
            transform.rotation = new Quaternion(0, 0, 0, 1); //rotate the enemy back to the original spot
        }
    }
    //end of Decisions & Actions

    //-------------------------------------------------------------------------------------------------------//
    public void BuildDecisionTree()
    {
        // Root asks whether the player is in range. True goes to nodeD (attack if true, run if
        // false), false goes to nodeB (move).
        DecisionTree nodeA = new DecisionTree(); //create run node
        DecisionTree nodeB = new DecisionTree(); //create move node
        DecisionTree nodeC = new DecisionTree(); //create attack node
        DecisionTree nodeD = new DecisionTree(); //create player attacking

        nodeA.setAction(a_run); //ai will run if player has attacked it
        nodeB.setAction(a_moveToPlayer); //ai will move to player if not in attack range
        nodeC.setAction(a_attack); //ai will attack if player stands still
        nodeD.setDecision(d_isPlayerAttacking); //decision to check if player is attacking
        nodeD.setLeft(nodeC); //true go to node C
        nodeD.setRight(nodeA); //false go to node A

        //build the tree
        root.setDecision(d_inAttackRange); //root set to decide whether to move or attack
        root.setLeft(nodeD); //true to go to the true-node decision system
        root.setRight(nodeB); //false - get closer to the player and attack again

    }
}//end of EnemyAI
