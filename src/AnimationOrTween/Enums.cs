namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tween should play in when called via a script or via Notification.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// -1, 0 and 1 act as a sign for play direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
    /// 动画播放完毕后的禁用条件
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values match Direction: -1 disables after reverse, and 1 disables after forward.
		/// </summary>
		DisableAfterReverse = -1,//逆向播放以后禁用.
		DoNotDisable = 0,//不禁用.
		DisableAfterForward = 1,//顺向播放后禁用.
	}
	
    /// <summary>
    /// 何时聚焦可以被启用: 
    /// </summary>

	public enum EnableCondition
	{
		DoNothing = 0, //无响应
        //对象被显示后进行播放
		EnableThenPlay = 1,
	}

	/// <summary>
	/// 通知，将会触发的播放动画.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Enums without explicit values are numbered by order, so append new triggers at the end.
		/// </summary>
		OnClick,         //当对象被点击后. 
		OnHover,         //当鼠标移动到对象上或者从对象上移走.
		OnPress,         //当对象被按下.
		OnHoverTrue,     //当鼠标移动到对象上.
		OnHoverFalse,    //当鼠标从对象上背离.
		OnPressTrue,     //当鼠标按下瞬间.
		OnPressFalse,    //当鼠标放开瞬间.
		OnActivate,      //当启用状态改变.
		OnActivateTrue,  //当变为启用.
		OnActivateFalse, //当变为禁用.
		OnDoubleClick,   //当双击.
		OnSelect,        
		OnSelectTrue,
		OnSelectFalse,
	}
}
