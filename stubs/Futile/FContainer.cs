// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FContainer (a node with children,
// in drawing order) and FStage, the root that is redrawn once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FContainer : FNode
{
	private List<FNode> _children = new List<FNode>();

	public FContainer()
	{
	}

	// Appends the node (on top). A node that has a container is taken out of it first;
	// one already in this container just moves to the front.
	public void AddChild(FNode node)
	{
		if (node == null)
		{
			throw new ArgumentNullException("node");
		}
		if (node._container == this)
		{
			MoveChild(node, true);
			return;
		}
		if (node._container != null)
		{
			node._container.RemoveChild(node);
		}
		_children.Add(node);
		node._container = this;
		if (_stage != null)
		{
			node.HandleAddedToStage();
		}
	}

	// Does nothing for a node that isn't a child of this container.
	public void RemoveChild(FNode node)
	{
		if (node == null || node._container != this)
		{
			return;
		}
		_children.Remove(node);
		node._container = null;
		if (node.stage != null)
		{
			node.HandleRemovedFromStage();
		}
	}

	public void RemoveAllChildren()
	{
		FNode[] children = _children.ToArray();
		_children.Clear();
		foreach (FNode child in children)
		{
			child._container = null;
			if (child.stage != null)
			{
				child.HandleRemovedFromStage();
			}
		}
	}

	public int GetChildCount()
	{
		return _children.Count;
	}

	public FNode GetChildAt(int index)
	{
		return _children[index];
	}

	internal void MoveChild(FNode node, bool toFront)
	{
		if (_children.Remove(node))
		{
			if (toFront)
			{
				_children.Add(node);
			}
			else
			{
				_children.Insert(0, node);
			}
		}
	}

	public override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
		FNode[] children = _children.ToArray();
		foreach (FNode child in children)
		{
			if (child._container == this && _stage != null && child.stage == null)
			{
				child.HandleAddedToStage();
			}
		}
	}

	public override void HandleRemovedFromStage()
	{
		FNode[] children = _children.ToArray();
		foreach (FNode child in children)
		{
			if (child._container == this && child.stage != null)
			{
				child.HandleRemovedFromStage();
			}
		}
		base.HandleRemovedFromStage();
	}

	// Redraws the children in order, from a copy of the list: a child taken out of this container before
	// its turn is skipped, and none is redrawn twice in one frame of the stage.
	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		base.Redraw(shouldForceDirty, shouldUpdateDepth);
		FNode[] children = _children.ToArray();
		foreach (FNode child in children)
		{
			if (child._container == this && child._redrawFrame != _redrawFrameCount)
			{
				child._redrawFrame = _redrawFrameCount;
				child.Redraw(shouldForceDirty, shouldUpdateDepth);
			}
		}
	}

	// Redraws the nodes below this container that missed this frame's walk (added or moved in during it
	// behind the walk), each once; nodes added during this sweep wait for the next frame.
	internal void RedrawMissed(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		FNode[] children = _children.ToArray();
		foreach (FNode child in children)
		{
			if (child._container != this)
			{
				continue;
			}
			if (child._redrawFrame != _redrawFrameCount)
			{
				child._redrawFrame = _redrawFrameCount;
				child.Redraw(shouldForceDirty, shouldUpdateDepth);
			}
			else if (child is FContainer)
			{
				((FContainer)child).RedrawMissed(shouldForceDirty, shouldUpdateDepth);
			}
		}
	}
}

public class FStage : FContainer
{
	public FStage()
	{
		_stage = this;
	}

	// One frame of the whole tree: every node on the stage is redrawn once, in drawing order.
	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		_redrawFrameCount++;
		_redrawFrame = _redrawFrameCount;
		base.Redraw(shouldForceDirty, shouldUpdateDepth);
		RedrawMissed(shouldForceDirty, shouldUpdateDepth);
	}
}
