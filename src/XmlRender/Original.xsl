<?xml version="1.0" encoding="utf-8"?>
<!-- Shows any XML document as an indented outline: each element on its own line with its
     attributes and text, its children below it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="no" />
  <xsl:template match="/">
    <html>
      <body>
        <xsl:apply-templates select="*" />
      </body>
    </html>
  </xsl:template>
  <xsl:template match="*">
    <xsl:for-each select="ancestor::*">&#160;&#160;&#160;&#160;</xsl:for-each>
    <b><xsl:value-of select="name()" /></b>
    <xsl:for-each select="@*">
      <xsl:text> </xsl:text><xsl:value-of select="name()" />="<xsl:value-of select="." />"</xsl:for-each>
    <xsl:if test="text()[normalize-space()]">: <xsl:value-of select="normalize-space(text())" /></xsl:if>
    <br />
    <xsl:apply-templates select="*" />
  </xsl:template>
</xsl:stylesheet>
