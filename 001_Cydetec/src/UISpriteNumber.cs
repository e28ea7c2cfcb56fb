/*
 * Draws an integer as a row of digit sprites, with one SpritePlayer per digit slot, each loaded
 * from spriteName followed by the digit. Setting Number rebuilds every slot and then positions the
 * slots from Anchor and NumberSpacing; slot 0 holds the ones digit and gets the largest X. An
 * optional timer in RunView counts Number down by one every interval seconds and calls OnFinish
 * when it reaches zero. SetRemoveTimer removes the view after a delay.
 */
using Cydetec;
using System.Collections;
using UnityEngine;

public class  UISpriteNumber : Cydetec.UIView
{
    private string spriteName;
    [SerializeField]
    Anchor anchor;
    public Anchor Anchor 
    {
        get { return anchor; }
        set 
        {
            anchor = value;
            if (numSprites != null)
            {
                UpdatePosition();
            }
        }
    }
    [SerializeField]
    int _digit;
    public int Digit
    {
        get { return _digit;}
        private set
        {
            _digit = value;
        }
    }
    Cydetec.SpritePlayer[] numSprites;
    public bool Zero { get; set; } // 0指定オプション
    [SerializeField]
    float _numberSpacing;
    public float NumberSpacing
    {
        get { return _numberSpacing; }
        set
        {
            if (_numberSpacing != value)
            {
                _numberSpacing = value;
                if (numSprites != null)
                {
                    UpdatePosition();
                }
            }
        }
    }
    [SerializeField]
    int number;
    public int Number
    {
        get { return number; }
        set
        {
            // Resets the countdown, so a manual change waits a full interval before the next tick.
            time = interval;
            number = value;
            SetNumber(number);
        }
    }
    
    float time;
    bool timer;
    float interval;
    System.Action OnFinish;

    public UISpriteNumber() { }
    
    public static UISpriteNumber CreateNumberView(string spriteName, float x, float y, float z, float sw, int digitmax, Anchor anchor)
    {
		var obj = new GameObject("UISpriteNumber");
        var uiNumber = obj.AddComponent<UISpriteNumber>();
        uiNumber.Digit = digitmax;
        uiNumber.NumberSpacing = sw;
        uiNumber.Anchor = anchor;
        uiNumber.Zero = false;
        uiNumber.spriteName = spriteName;
        
        uiNumber.SetPosition(x, y, z);
        // UpdatePosition returns early here because slot 0 is still null; the Number assignment
        // that follows creates the sprites.
        uiNumber.numSprites = new Cydetec.SpritePlayer[uiNumber.Digit];
        uiNumber.UpdatePosition();
        uiNumber.Number = 0;
        return uiNumber;
    }
    
    public void SetTimer(int time, float interval, System.Action onFinish)
    {
        this.Number = time;
        this.interval = interval;
		this.time = interval;
        this.timer = true;
		this.OnFinish = onFinish;
    }
    
    public void ClearTimer()
    {
        this.timer = false;
    }
    
    protected override void RunView()
    {
        if (timer)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                if (this.Number > 0)
                {
                    this.Number --;
                    // Checked after the decrement, so OnFinish fires once, on the tick that
                    // reaches zero. At zero the timer keeps running but stops decrementing.
                    if(this.Number == 0 && OnFinish != null)
                    {
						OnFinish();
                    }
                }
                time = interval;
            }
        }
    }
    
    public void SetRemoveTimer (float seconds)
    {
        StartCoroutine(RemoveTimerCoroutine(seconds));
    }
    private IEnumerator RemoveTimerCoroutine(float seconds)
    {
        yield return new WaitForSeconds (seconds);
        RemoveSelf ();
    }
    
    void SetNumber(int num)
    {
        // Destroys the previous digits first, so every slot is rebuilt even if only one digit
        // changed.
        for (int i = 0; i < Digit; i++)
        {
            if(numSprites[i] != null)
            {
                numSprites[i].RemoveParent();
                numSprites[i].Destroy();
                numSprites[i] = null;
            }
        }
        // Number of slots to show: for example, 42 gives 2. With Zero set, every slot is shown, so
        // 42 in 4 slots reads 0042.
        int length = num.ToString().Length;
        if(Zero)
        {
            length = Digit;
        }
        
        for (int i = 0; i < Digit; i++)
        {
            // Takes the lowest digit and then divides by ten each pass: 305 gives slot 0 = 5, slot
            // 1 = 0 and slot 2 = 3. Digits beyond Digit slots are not drawn.
            int n = num % 10;
            string sprite = spriteName + n;
            numSprites[i] = Cydetec.SpritePlayer.CreateSprite(sprite);
            numSprites[i].SetPosition(0, 0, 0);
            numSprites[i].SetParent(this);
            numSprites[i].Active = false;
            if(i < length)
            {
                numSprites[i].Active = true;
            }
            num /= 10;
        }
        UpdatePosition();
    }
    
    void UpdatePosition()
    {
        if (numSprites[0] == null)
        {
            return;
        }

        var len = Number.ToString().Length;
        if(Zero)
        {
            len = Digit;
        }
        // Example with 3 shown digits and spacing 20: totalX is 60, x starts at Anchor.GetX(0, 60)
        // - 10 + 60, and each shown slot steps 20 lower.
        float totalX = len * NumberSpacing;
        float x = Anchor.GetX(0, totalX) - NumberSpacing / 2;
        x += totalX;
        
        for (int i = 0; i < Digit; i++)
        {
            if (i < len)
            {
                numSprites[i].X = x;
                numSprites[i].Y = Anchor.GetY(0, numSprites[i].Height);
                x -= NumberSpacing;
            }
        }
    }
}
